namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Deployments_Header => "Deployments";

        public static string Repository_Header => "Repository";

        public static string Preferences_Menu => "Preferences...";
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Deployments_Header => "Deployments";

        public static string Repository_Header => "Repository";

        public static string Preferences_Menu => "Preferences...";

        public static string Error_Name_Cannot_Be_Empty => "The name cannot be empty.";
    }
}

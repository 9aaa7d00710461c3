namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// The console's texts.
    /// </summary>
    public static partial class DeployAppStrings
    {
        public static string Private_Packages_Question => "Move the items into the private folder, or copy them there?";

        public static string Private_Packages_Title => "Private Packages";

        public static string Deployment_Window_Title_Single_Deployment => "Deploy {0}";

        public static string Deployment_Window_Title_Multiple_Deployment => "Deploy Packages";

        public static string Status_Canceling_Please_Wait => "Canceling, please wait...";

        public static string Prompt_Move_Node_Has_Private_Children => "This move makes private items public and public items private. Move anyway?";
    }
}

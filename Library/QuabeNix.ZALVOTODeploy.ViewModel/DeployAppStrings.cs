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

        public static string Prompt_Delete_Single_Deployment => "Delete the selected deployment?";

        public static string Prompt_Delete_Multiple_Deployments => "Delete the {0} selected deployments?";

        public static string Prompt_Abort_Single_Deployment => "The deployment of {0} is still running. Abort it before deleting it?";

        public static string Prompt_Abort_Multiple_Deployments => "Deployments of {0} and other packages are still running. Abort them before deleting them?";

        public static string Warning_Single_Deployment_Couldnt_Be_Deleted => "{0} deployment was deleted.";

        public static string Warning_Multiple_Deployments_Couldnt_Be_Deleted => "{0} deployments were deleted.";

        public static string Warning_Single_Deployment_Not_Deleted_Retry_Queue => "A deployment was not deleted because the retry queue still needs it.";

        public static string Warning_Multiple_Deployments_Not_Deleted_Retry_Queue => "{0} deployments were not deleted because the retry queue still needs them.";

        public static string _0_is_required_to_start_from_a_step => "ZALVOTO Deploy Pro is required to start from a step";

        public static string Start_Deployment_From => "Start Deployment From";

        public static string Status_Canceling_Please_Wait => "Canceling, please wait...";

        public static string Prompt_Move_Node_Has_Private_Children => "This move makes private items public and public items private. Move anyway?";
    }
}

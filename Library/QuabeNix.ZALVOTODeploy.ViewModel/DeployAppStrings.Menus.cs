namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Deploy_Once_Link => "Deploy Once";

        public static string License_is_required_to_resume_a_failed_deployment => "A Pro license is required to resume a failed deployment from its failed step.";

        public static string License_required_to_prioritize_deployment => "A Pro license is required to prioritize a deployment.";

        public static string Menu_Abort => "Abort";

        public static string Menu_Migrate_Packages_To_Connect => "Migrate Packages to Connect";

        public static string Connect_Not_Configured => "No ZALVOTO Connect server is set (Connect.Server).";

        public static string Connect_Migrated_Format => "{0} packages were sent to ZALVOTO Connect.";

        public static string Menu_Open_Deployment_Status => "Open Deployment Status";

        public static string Menu_Redeploy_To_Failed_Computers => "Redeploy to Failed Computers";

        public static string Redeploy_from_failed_step => "Redeploy from Failed Step";

        public static string Redeploy_Link => "Redeploy";
    }
}

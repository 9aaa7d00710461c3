namespace QuabeNix.ZALVOTODeploy
{
    // The texts of the console's reports.
    public static partial class DeployAppStrings
    {
        public static string Report_Computer_Failed => "Failed";

        public static string Report_Computer_Successful => "Successful";

        public static string Report_Deployment_Name => "Deployment {0}";

        public static string Report_Deployments_Name => "{0} Deployments";

        public static string Report_Steps_Of => "{0} of {1}";
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Scan_After_Deployment_Do_Not_Scan => "Do not scan";

        public static string Scan_After_Deployment_Scan => "Scan";

        public static string Use_Package_Setting => "(package setting)";

        public static string Use_Package_Setting_Varies => "(varies by package)";

        public static string RBAC_Window_Title => "Roles and Permissions";
    }
}

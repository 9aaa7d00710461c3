namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Deployments_Header => "Deployments";

        public static string Repository_Header => "Repository";

        public static string Menu_Exclude_Directory => "Exclude Folder";

        public static string Preferences_Menu => "Preferences...";

        public static string Error_Name_Cannot_Be_Empty => "The name cannot be empty.";

        public static string Default_report_Profile_Name => "New Notification";

        public static string Menu_Deployment_Report => "Deployment Report";

        public static string Menu_Schedule_Report => "Schedule Report";

        public static string Notifications_Menu => "Notifications...";

        public static string Prompt_Delete_Notifications => "Delete the {0} selected notification(s)?";
    }
}

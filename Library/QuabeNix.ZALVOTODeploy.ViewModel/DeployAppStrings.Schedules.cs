namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Column_ID => "ID";

        public static string Column_Targets => "Targets";

        public static string License_Required_for_Schedules => "Schedules require ZALVOTO Deploy Pro.";

        public static string Menu_Attach_Packages => "Attach Packages";

        public static string Menu_Attach_Schedule => "Attach Schedule";

        public static string Menu_Detach_Schedule => "Detach Schedule";

        public static string Menu_Disable_Schedule => "Disable Schedule";

        public static string Menu_Edit_Schedule => "Edit Schedule";

        public static string Menu_Enable_Schedule => "Enable Schedule";

        public static string Menu_New_Schedule => "New Schedule";

        public static string Warning_Add_Targets => "Add at least one target.";

        public static string Column_Enabled => "Enabled";

        public static string Column_Last_Error => "Last Error";

        public static string Column_Last_Run => "Last Run";

        public static string Column_Name => "Name";

        public static string Column_Next_Run => "Next Run";

        public static string Column_Ping_Before_Deployment => "Ping First";

        public static string Column_Trigger => "Trigger";

        public static string Column_Wake_On_LAN => "Wake on LAN";

        public static string File_Browser_Type_Schedule_Definition => "Schedule Definition";

        public static string Output_Title_Schedule_ID => "Schedule {0}";

        public static string Output_Title_Schedules => "Schedules";

        public static string Detach_Schedule_Multiple => "Detach {0} Schedules";

        public static string Detach_Schedule_Single => "Detach Schedule";

        public static string Prompt_Delete_Multiple_Schedules => "Delete the {0} schedules?";

        public static string Prompt_Delete_Single_Schedule => "Delete schedule {0}?";

        public static string Schedule_Detach_Status_Multiple_Schedules_Multiple_Packages => "Detach the {0} schedules from their {1} packages, or delete the schedules?";

        public static string Schedule_Detach_Status_Multiple_Schedules_Single_Package => "Detach the {0} schedules from {1}, or delete the schedules?";

        public static string Schedule_Detach_Status_Single_Schedule_Multiple_Packages => "Detach schedule {0} from its {1} packages, or delete the schedule?";

        public static string Schedule_Detach_Status_Single_Schedule_Single_Package => "Detach schedule {0} from {1}, or delete the schedule?";

        public static string Report_Schedule_Name => "Schedule {0}";

        public static string Report_Schedules_Name => "{0} Schedules";

        public static string Report_Target_Type_Computer => "Computer";
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Auto_Download_Description_Post_Steps => "Steps that run after the package's own steps.";

        public static string Auto_Download_Description_Pre_Steps => "Steps that run before the package's own steps.";

        public static string Auto_Download_Label_Post_Steps => "Post-Steps";

        public static string Auto_Download_Label_Pre_Steps => "Pre-Steps";

        public static string Caption_Scan_With_Profile => "Scan with {0}";

        public static string Package_Editor_Properties => "Properties";

        public static string Save_Package_Changes_Prompt => "Save the changes to {0}?";

        public static string Error_Package_Name_Required => "A package needs a name.";

        public static string Run_As_User_Use_Package_Nested => "(nested package setting)";

        public static string Steps_Header => "Steps";

        public static string Package_Step_Title_Install => "Install";

        public static string Menu_New_Step => "New Step";

        public static string Menu_New_Package => "New Package";

        public static string Menu_New_Folder => "New Folder";

        public static string Add_Steps_License_Required => "This step needs a licence.";

        public static string Install_Step_File_Required => "Step {0} needs an install file.";

        public static string Message_Step_Message_Required => "Step {0} needs a message.";

        public static string PowerShell_Step_Script_Required => "Step {0} needs a script.";

        public static string File_Copy_Step_Files_Required => "Step {0} needs the files to copy and their destination.";

        public static string Package_Step_Title_File_Copy => "File Copy";

        public static string Package_Step_Title_Logoff => "Logoff";

        public static string Package_Step_Title_Message => "Message";

        public static string Package_Step_Title_Powershell => "PowerShell";

        public static string Package_Step_Title_Scan => "Scan";

        public static string Package_Step_Title_Nested_Package => "Nested Package";

        public static string Nested_Package_Step_Package_Required => "Step {0} needs the package it deploys.";

        public static string File_Browse_Type_Powershell_Script_Files => "PowerShell Scripts";

        public static string File_Browse_Type_Package_Definition => "Package Definition";

        public static string Dialog_Title_Export => "Export";

        public static string License_Required_for_Package_No_Steps_Executed => "Free mode runs only a package's first Install step; this package has none, so no step is run.";

        public static string License_Required_for_Package_Only_One_Step_Executed => "Free mode runs only the first Install step of this package.";

        public static string Report_Package_Name => "Package {0}";
    }
}

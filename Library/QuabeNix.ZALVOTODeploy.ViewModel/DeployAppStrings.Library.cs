namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Package_Library_Not_Configured => "No package library is set (PackageLibrary.CatalogUrl).";

        public static string Package_Library_Bad_Answer_Format => "The package library at {0} sent no {1}.";

        public static string Package_Library_Level_Required_Format => "{0} needs the {1} subscription.";

        public static string Package_Library_No_Update_Format => "{0} is not a package of the library.";

        public static string Auto_Download_Header => "Auto-Download";

        public static string Standard_Package_Header => "Standard Package";

        public static string Menu_Package_Library => "Package Library";

        public static string ResetPackageMenuItem_ResetPackageMenuItem_Reset => "Reset";

        public static string Updated_Package_Count_Format => "{0} downloaded package has an update|{0} downloaded packages have updates";

        public static string New_Enterprise_Trial_Window_Description => "Your Enterprise trial has started: {0} left.";

        public static string Package_Library_Header => "Package Library";

        public static string Package_Library_Download => "Download";

        public static string Package_Import_Not_Found_Format => "Not found in the library: {0}";

        public static string Package_Import_Basic_Required_Format => "Need the Basic subscription: {0}";

        public static string Package_Import_Technician_Required_Format => "Need the Technician subscription: {0}";
    }
}

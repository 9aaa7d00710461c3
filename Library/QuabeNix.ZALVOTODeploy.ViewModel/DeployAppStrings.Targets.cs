namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Menu_Active_Directory => "Active Directory";

        public static string Menu_Active_Directory_Container => "Container";

        public static string Menu_ZALVOTO_Inventory => "ZALVOTO Inventory";

        public static string Menu_ZALVOTO_Inventory_Collection => "Collection";

        public static string Menu_Open_in_ZALVOTO_Inventory => "Open in ZALVOTO Inventory";

        public static string Open_In_Inventory_Menu_Item_Warning => "Requires ZALVOTO Inventory";

        public static string Menu_Import_Spiceworks => "Spiceworks";

        public static string Menu_Spiceworks_Group => "Group";

        public static string Menu_Target_List => "Target List";

        public static string Menu_New_Target_List => "New Target List";

        public static string List => "List";

        public static string Computers_Header => "Computers";

        public static string Menu_Text_File => "Text File";

        public static string Menu_Recent_Text_Files => "Recent Text Files";

        public static string Menu_Choose_Targets => "Choose Targets";

        public static string Menu_Link_To => "Link To";

        public static string Import_Selected_Link => "Import Selected";

        public static string Text_File_Filter => "Text files (*.txt)|*.txt|All files (*.*)|*.*";

        public static string Text_File_Missing_Format => "The file {0} does not exist.";

        public static string Text_File_Empty_Format => "The file {0} names no computers.";
    }
}

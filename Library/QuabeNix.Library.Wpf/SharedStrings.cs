namespace QuabeNix
{
    /// <summary>
    /// Texts that the programs' windows share.
    /// </summary>
    public static class SharedStrings
    {
        public static string Move_Button => "Move";

        public static string Copy_Button => "Copy";

        public static string Remember_This_Until_Restart => "Remember this until restart";

        public static string Status_Items_Selected => "{0} selected";

        public static string Display_Items_Selected => "{0} of {1} selected";

        public static string File_Browser_Type_All_Files => "All Files";

        public static string File_Browser_Type_XML_Files => "XML Files (*.xml)";

        public static string Dialog_Title_Import => "Import";

        public static string RBAC_ToolBarButton_Text => "Roles";

        public static string RBAC_ToolBarButton_ToolTip => "Roles and permissions";

        public static string Save_Button => "Save";

        public static string Menu_Cut => "Cut";

        public static string Menu_Copy => "Copy";

        public static string Menu_Paste => "Paste";

        public static string Filter_Value_All => "(All)";

        public static string Day_Count_Format => "{0} day|{0} days";
    }
}

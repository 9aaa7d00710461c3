namespace QuabeNix.ZALVOTODeploy
{
    // The texts of the console's notification windows.
    public static partial class DeployAppStrings
    {
        public static string Prompt_Title_Export_Selected_Items => "Export Selected Items";
    }
}

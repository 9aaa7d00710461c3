namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Warning_Add_Targets => "Add at least one target.";
    }
}

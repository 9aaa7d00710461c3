namespace QuabeNix.ZALVOTODeploy
{
    public static partial class DeployAppStrings
    {
        public static string Browse_Computers_Label_Target => "{0} target|{0} targets";

        public static string Computer_Count_Format => "{0} computer|{0} computers";
    }
}

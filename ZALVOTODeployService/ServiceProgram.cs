using System.ServiceProcess;

namespace QuabeNix.ZALVOTODeploy
{
    internal static class ServiceProgram
    {
        private static void Main()
        {
            ServiceBase.Run(new Service());
        }
    }
}

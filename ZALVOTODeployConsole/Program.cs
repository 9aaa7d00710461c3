using System;

namespace QuabeNix.ZALVOTODeploy
{
    internal static class Program
    {
        /// <summary>
        /// The console program's facts, such as its product code.
        /// </summary>
        [NotNull]
        public static AppInfo Info => AppInfo.Entry;

        [STAThread]
        private static int Main()
        {
            return new App().Run();
        }
    }
}

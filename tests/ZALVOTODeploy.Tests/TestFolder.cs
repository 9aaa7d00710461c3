using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace ZALVOTODeploy.Tests
{
    internal static class TestFolder
    {
        public static string Create()
        {
            var folder = Path.Combine(Path.GetTempPath(), "zalvoto-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A file or folder of the stand-ins under stubs/, as the source tree has it.
        /// </summary>
        public static string StandIn(string path, [CallerFilePath] string source = null)
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "stubs", path));
        }

        public static void RunIn(string folder, Action action)
        {
            var saved = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            try
            {
                action();
            }
            finally
            {
                Directory.SetCurrentDirectory(saved);
            }
        }
    }
}

using System;
using System.IO;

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

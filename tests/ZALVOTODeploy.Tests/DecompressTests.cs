using System;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class DecompressTests
    {
        [Fact]
        public void DecompressesEveryGzFileOfTheCurrentFolderAndDeletesIt()
        {
            var folder = TestFolder.Create();
            var bytes = new byte[] { 0, 1, 2, 255, 10, 13 };
            WriteGzip(Path.Combine(folder, "a.txt.gz"), bytes);
            WriteGzip(Path.Combine(folder, "b.log.gz"), new byte[70000]);

            TestFolder.RunIn(folder, () => typeof(Decompress.Program).Assembly.EntryPoint.Invoke(null, null));

            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(folder, "a.txt")));
            Assert.Equal(new byte[70000], File.ReadAllBytes(Path.Combine(folder, "b.log")));
            Assert.Empty(Directory.GetFiles(folder, "*.gz"));
        }

        [Fact]
        public void ReportsAFileThatIsNotGzipOnStandardError()
        {
            var folder = TestFolder.Create();
            File.WriteAllText(Path.Combine(folder, "c.gz"), "not gzip");
            var error = new StringWriter();
            var saved = Console.Error;
            Console.SetError(error);
            try
            {
                TestFolder.RunIn(folder, () => typeof(Decompress.Program).Assembly.EntryPoint.Invoke(null, null));
            }
            finally
            {
                Console.SetError(saved);
            }

            // The exception that stopped the file, with the place it stopped, and the file left as it was.
            Assert.Contains("at Decompress.Program.DecompressFile", error.ToString());
            Assert.True(File.Exists(Path.Combine(folder, "c.gz")));
            Assert.Equal(0, new FileInfo(Path.Combine(folder, "c")).Length);
        }

        private static void WriteGzip(string file, byte[] bytes)
        {
            using (var stream = new GZipStream(File.Create(file), CompressionMode.Compress))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}

/*
 * Decompresses each .gz file in the current directory beside itself, then deletes the source; the
 * first exception ends the whole run and is printed to standard error.
 */
namespace Decompress
{
    using System;
    using System.IO;
    using System.IO.Compression;

    internal static class Program
    {
        private static void Main()
        {
            try
            {
                foreach (string file in Directory.GetFiles(Directory.GetCurrentDirectory(), "*.gz"))
                {
                    DecompressFile(file);
                }
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception);
            }
        }

        private static void DecompressFile(string sourceFile)
        {
            // Drops the last three characters, so "a.txt.gz" becomes "a.txt"; an existing file of
            // that name is overwritten.
            string destFile = sourceFile.Substring(0, sourceFile.Length - 3);
            using (FileStream sourceStream = new FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (GZipStream gzipStream = new GZipStream(sourceStream, CompressionMode.Decompress))
            using (FileStream destStream = new FileStream(destFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                byte[] buffer = new byte[0xffff];
                int count;
                while ((count = gzipStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    destStream.Write(buffer, 0, count);
                }
            }
            // Reached only after the streams close, so a failed decompression keeps the .gz file.
            File.Delete(sourceFile);
        }
    }
}

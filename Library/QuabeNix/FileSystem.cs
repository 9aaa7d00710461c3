namespace QuabeNix
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;

    public static class FileSystem
    {
        /// <summary>
        /// The last part of a file or folder path, whichever separator it uses.
        /// </summary>
        [NotNull]
        public static string TryGetFileName([CanBeNull] string path)
        {
            var trimmed = (path ?? string.Empty).TrimEnd('\\', '/');
            return trimmed.Substring(trimmed.LastIndexOfAny(new[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// The folder part of a path; none when the path is not one.
        /// </summary>
        [CanBeNull]
        public static string TryGetDirectoryName([CanBeNull] this string path)
        {
            try
            {
                return Path.GetDirectoryName(path);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public static bool SafeFileExists([CanBeNull] this string path) => File.Exists(path);

        public static bool SafeDirectoryExists([CanBeNull] this string path) => Directory.Exists(path);

        public static bool TryDeleteFile([CanBeNull] string path)
        {
            try
            {
                if (path.IsNotEmpty() && File.Exists(path))
                {
                    File.Delete(path);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void CreateFullPath([NotNull] string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Writes one section of an INI file, replacing the keys it held and keeping the other sections.
        /// The file is written as Unicode, which the Windows profile functions read.
        /// </summary>
        public static void WriteIniFileSection([NotNull] string file, [NotNull] string section, [NotNull] IDictionary<string, string> values)
        {
            var lines = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
            var header = "[" + section + "]";
            var start = lines.FindIndex(line => line.Trim().EqualsIgnoreCase(header));
            if (start < 0)
            {
                start = lines.Count;
                lines.Add(header);
            }

            var end = start + 1;
            while (end < lines.Count && !lines[end].TrimStart().StartsWith("[", StringComparison.Ordinal))
            {
                end++;
            }

            lines.RemoveRange(start + 1, end - start - 1);
            lines.InsertRange(start + 1, values.Select(pair => pair.Key + "=" + pair.Value));
            File.WriteAllLines(file, lines, Encoding.Unicode);
        }

        /// <summary>
        /// Copies a file in blocks. A throttle below 100 percent pauses after each block, so that the copy
        /// takes about that share of the link's time. The callback gets the total and the bytes copied after
        /// each block; when it returns true the copy stops with OperationCanceledException.
        /// </summary>
        public static void ThrottledFileCopy([NotNull] string source, [NotNull] string target, int throttlePercent, [CanBeNull] Func<long, long, bool> progress)
        {
            var buffer = new byte[0x10000];
            using (var input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var output = new FileStream(target, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                long copied = 0;
                var total = input.Length;
                int count;
                while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    var watch = Stopwatch.StartNew();
                    output.Write(buffer, 0, count);
                    copied += count;
                    if (progress != null && progress(total, copied))
                    {
                        throw new OperationCanceledException("File copy canceled: " + source);
                    }

                    if (throttlePercent > 0 && throttlePercent < 100)
                    {
                        Thread.Sleep(TimeSpan.FromTicks(watch.Elapsed.Ticks * (100 - throttlePercent) / throttlePercent));
                    }
                }
            }
        }

        /// <summary>
        /// The name with each character that a file name can't hold replaced by an underscore.
        /// </summary>
        [NotNull]
        public static string MakeSafeFileName([NotNull] string name)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string(name.Select(item => invalid.Contains(item) ? '_' : item).ToArray());
        }
    }
}

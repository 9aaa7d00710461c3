namespace QuabeNix.Diagnostics
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Threading;

    /// <summary>
    /// The program's log: one file a program in the data folder's Logs folder.
    /// </summary>
    public sealed class Log
    {
        private static readonly Log _current = new Log();
        private readonly object _lock = new object();

        [NotNull]
        public static Log Current
        {
            get { return _current; }
        }

        [NotNull]
        private static string FileName
        {
            get
            {
                var name = Assembly.GetEntryAssembly()?.GetName().Name ?? "ZALVOTODeploy";
                return Path.Combine(AppDetails.Default.DataDir, "Logs", name + ".log");
            }
        }

        public void Debug([NotNull] Exception exception)
        {
            Write("Debug", exception.ToString());
        }

        [StringFormatMethod("format")]
        public void Debug([NotNull] string format, params object[] args)
        {
            Write("Debug", format.FormatWith(args));
        }

        public void Info([NotNull] string message)
        {
            Write("Info", message);
        }

        public void Warning([NotNull] Exception exception)
        {
            Write("Warning", exception.ToString());
        }

        public void Error([NotNull] Exception exception)
        {
            Write("Error", exception.ToString());
        }

        public void Error([NotNull] Exception exception, [NotNull] string message)
        {
            Write("Error", message + Environment.NewLine + exception);
        }

        private void Write(string level, string message)
        {
            var line = "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}{4}".FormatWith(DateTime.Now, Thread.CurrentThread.Name ?? Thread.CurrentThread.ManagedThreadId.AsString(), level, message, Environment.NewLine);
            lock (_lock)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                    File.AppendAllText(FileName, line);
                }
                catch (Exception)
                {
                    // The log must never stop the program.
                }
            }
        }
    }
}

namespace QuabeNix
{
    using System.Threading;

    public static class Threads
    {
        /// <summary>
        /// Starts a named background thread, one that does not keep the process alive.
        /// </summary>
        [NotNull]
        public static Thread StartBackgroundThread([NotNull] ThreadStart start, [NotNull] string name)
        {
            var thread = new Thread(start) { Name = name, IsBackground = true };
            thread.Start();
            return thread;
        }
    }
}

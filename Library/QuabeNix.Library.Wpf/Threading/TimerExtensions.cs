namespace QuabeNix.Threading
{
    using System.Timers;

    public static class TimerExtensions
    {
        /// <summary>
        /// Starts the timer's interval over.
        /// </summary>
        public static void Restart([NotNull] this Timer timer)
        {
            timer.Stop();
            timer.Start();
        }
    }
}

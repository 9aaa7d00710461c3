namespace QuabeNix.Controls
{
    using System;
    using System.Windows.Threading;
    using QuabeNix.Containers;
    using QuabeNix.Diagnostics;

    /// <summary>
    /// A timer of the UI thread whose tick handlers' errors are logged instead of ending the program; one that ticks
    /// once stops after its first tick.
    /// </summary>
    public sealed class SafeDispatcherTimer : IDisposable
    {
        [NotNull]
        private readonly DispatcherTimer _timer = new DispatcherTimer();

        public SafeDispatcherTimer()
        {
            _timer.Tick += (sender, e) =>
            {
                if (TickOnce)
                {
                    Stop();
                }

                try
                {
                    Tick.Publish(this, e);
                }
                catch (Exception exception)
                {
                    Log.Current.Warning(exception);
                }
            };
        }

        [NotNull]
        public NotifyEvent<EventArgs> Tick { get; } = new NotifyEvent<EventArgs>();

        public bool TickOnce { get; set; }

        public TimeSpan Interval
        {
            get => _timer.Interval;
            set => _timer.Interval = value;
        }

        public bool IsEnabled => _timer.IsEnabled;

        public void Start() => _timer.Start();

        public void Stop() => _timer.Stop();

        /// <summary>
        /// Starts the interval again, as a tick that several changes delay.
        /// </summary>
        public void Restart()
        {
            _timer.Stop();
            _timer.Start();
        }

        /// <summary>
        /// Stops the timer for good.
        /// </summary>
        public void Dispose() => Stop();
    }
}

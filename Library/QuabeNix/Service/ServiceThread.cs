namespace QuabeNix.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using QuabeNix.Diagnostics;

    /// <summary>
    /// A thread of the service that calls Execute every period, or sooner when RunImmediately asks. Start
    /// creates and starts one of every ServiceThread class of the program; Stop ends them.
    /// </summary>
    public abstract class ServiceThread
    {
        private static readonly List<ServiceThread> _threads = new List<ServiceThread>();
        private readonly TimeSpan _period;
        private readonly AutoResetEvent _wake = new AutoResetEvent(false);
        private Thread _thread;
        private volatile bool _isStopping;

        protected ServiceThread(TimeSpan period)
        {
            _period = period;
        }

        public static bool IsAlive
        {
            get
            {
                lock (_threads)
                {
                    return _threads.Any(item => item._thread.IsAlive);
                }
            }
        }

        public static void Start()
        {
            lock (_threads)
            {
                foreach (var type in typeof(ServiceThread).GetProgramSubclasses())
                {
                    var thread = (ServiceThread)Activator.CreateInstance(type, true);
                    thread._thread = Threads.StartBackgroundThread(thread.Run, type.Name);
                    _threads.Add(thread);
                }
            }
        }

        public static void Stop()
        {
            List<ServiceThread> threads;
            lock (_threads)
            {
                threads = _threads.ToList();
                _threads.Clear();
            }

            threads.ForEach(item => { item._isStopping = true; item._wake.Set(); });
            threads.ForEach(item => item._thread.Join());
        }

        public void RunImmediately()
        {
            _wake.Set();
        }

        protected abstract void Execute();

        private void Run()
        {
            while (!_isStopping)
            {
                try
                {
                    Execute();
                }
                catch (Exception ex)
                {
                    Log.Current.Error(ex);
                }

                _wake.WaitOne(_period);
            }
        }
    }
}

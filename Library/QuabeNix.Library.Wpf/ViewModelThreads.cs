namespace QuabeNix
{
    using System;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Runs work on the thread of the view-models, the application's UI thread.
    /// </summary>
    public static class ViewModelThreads
    {
        [NotNull]
        private static Dispatcher Dispatcher => System.Windows.Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public static bool CanInvokeDirectly => Dispatcher.CheckAccess();

        public static void Invoke([NotNull] Action action)
        {
            if (CanInvokeDirectly)
            {
                action();
            }
            else
            {
                Dispatcher.Invoke(action);
            }
        }

        public static void BeginInvoke([NotNull] Action action)
        {
            Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Runs the action now on the UI thread, or queues it there from another thread.
        /// </summary>
        public static void InvokeOrBegin([NotNull] Action action)
        {
            if (CanInvokeDirectly)
            {
                action();
            }
            else
            {
                BeginInvoke(action);
            }
        }

        /// <summary>
        /// Has the commands ask again whether they can execute.
        /// </summary>
        public static void UpdateCommands()
        {
            InvokeOrBegin(CommandManager.InvalidateRequerySuggested);
        }

        public static T Invoke<T>([NotNull] Func<T> function)
        {
            return CanInvokeDirectly ? function() : Dispatcher.Invoke(function);
        }
    }
}

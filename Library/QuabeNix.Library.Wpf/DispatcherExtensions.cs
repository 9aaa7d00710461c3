namespace QuabeNix
{
    using System;
    using System.Windows.Threading;
    using QuabeNix.Diagnostics;

    public static class DispatcherExtensions
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread, at once when called there; an error goes to the log.
        /// </summary>
        public static void SafeInvoke([NotNull] this Dispatcher dispatcher, [NotNull] Action action)
        {
            Action safe = () =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Log.Current.Warning(ex);
                }
            };

            if (dispatcher.CheckAccess())
            {
                safe();
            }
            else
            {
                dispatcher.BeginInvoke(safe);
            }
        }
    }
}

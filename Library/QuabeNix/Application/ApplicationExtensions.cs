namespace QuabeNix.Application
{
    using System;
    using System.Windows.Input;

    public static class ApplicationExtensions
    {
        /// <summary>
        /// Has the application's commands ask again whether they can run.
        /// </summary>
        public static void UpdateCommands([CanBeNull] this System.Windows.Application application)
        {
            application?.Dispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
        }
    }
}

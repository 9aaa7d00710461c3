namespace QuabeNix.Controls
{
    using System;
    using System.Linq;
    using System.Windows;

    public static class WindowExtensions
    {
        /// <summary>
        /// Brings the open window of the type to the front, or opens a new one.
        /// </summary>
        public static void OpenSingleInstance<T>([NotNull] Func<T> create)
            where T : Window
        {
            var window = Application.Current?.Windows.OfType<T>().FirstOrDefault() ?? create();
            window.Show();
            window.Activate();
        }
    }
}

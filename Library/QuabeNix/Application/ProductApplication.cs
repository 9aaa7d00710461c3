namespace QuabeNix.Application
{
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// The running program's windows, as its dialogs need them.
    /// </summary>
    public static class ProductApplication
    {
        /// <summary>
        /// The window the user works in, the owner of a dialog opened now; the main window when none is active.
        /// </summary>
        [CanBeNull]
        public static Window ActiveWindow
        {
            get
            {
                var application = System.Windows.Application.Current;
                return application?.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive) ?? application?.MainWindow;
            }
        }

        /// <summary>
        /// The program's WPF application, as the windows that look for one another reach it.
        /// </summary>
        [CanBeNull]
        public static System.Windows.Application Current
        {
            get { return System.Windows.Application.Current; }
        }
    }
}

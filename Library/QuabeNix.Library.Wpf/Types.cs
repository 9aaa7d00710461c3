namespace QuabeNix
{
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Values and look-ups that XAML and windows share.
    /// </summary>
    public static class Types
    {
        /// <summary>
        /// A boxed false, for XAML command parameters.
        /// </summary>
        [NotNull]
        public static readonly object False = false;

        /// <summary>
        /// The application's active window, else its main window.
        /// </summary>
        [CanBeNull]
        public static Window GetActiveWindow([CanBeNull] System.Windows.Application application) =>
            application?.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive) ?? application?.MainWindow;
    }
}

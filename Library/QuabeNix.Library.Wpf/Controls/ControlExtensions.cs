namespace QuabeNix.Controls
{
    using System.Windows;

    public static class ControlExtensions
    {
        /// <summary>
        /// Closes a window shown by ShowDialog, which then returns the result given.
        /// </summary>
        public static void Close([NotNull] this Window window, bool dialogResult)
        {
            window.DialogResult = dialogResult;
        }
    }
}

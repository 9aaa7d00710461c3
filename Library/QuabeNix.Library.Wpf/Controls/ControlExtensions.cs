namespace QuabeNix.Controls
{
    using System.ComponentModel;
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

        /// <summary>
        /// Shows the window as a dialog of the owner; true when it was closed with a true result.
        /// </summary>
        public static bool ShowDialog([NotNull] this Window window, [CanBeNull] Window owner)
        {
            if (owner != null && owner != window && owner.IsLoaded)
            {
                window.Owner = owner;
            }

            return window.ShowDialog() == true;
        }

        public static bool GetIsDesignMode([NotNull] this DependencyObject element)
        {
            return DesignerProperties.GetIsInDesignMode(element);
        }

        public static T GetValue<T>([NotNull] this DependencyObject element, [NotNull] DependencyProperty property)
        {
            return (T)element.GetValue(property);
        }

        /// <summary>
        /// The current user's settings of this kind of control; dispose of them when done.
        /// </summary>
        [NotNull]
        public static UISettings Settings([NotNull] this FrameworkElement element)
        {
            return new UISettings(element.GetType());
        }
    }
}

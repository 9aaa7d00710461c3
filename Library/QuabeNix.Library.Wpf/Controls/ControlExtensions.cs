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

        /// <summary>
        /// Whether the element is shown in a designer rather than in the program.
        /// </summary>
        public static bool GetIsDesignMode([NotNull] this DependencyObject element)
        {
            return System.ComponentModel.DesignerProperties.GetIsInDesignMode(element);
        }
    }
}

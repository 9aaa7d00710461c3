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

        public static void Show([NotNull] this UIElement element)
        {
            element.Visibility = Visibility.Visible;
        }

        public static void Hide([NotNull] this UIElement element)
        {
            element.Visibility = Visibility.Collapsed;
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

        /// <summary>
        /// The element, or the nearest element above it in the visual tree, of that type.
        /// </summary>
        [CanBeNull]
        public static T GetAncestorOrSelf<T>([CanBeNull] this DependencyObject element)
            where T : DependencyObject
        {
            while (element != null && !(element is T))
            {
                element = System.Windows.Media.VisualTreeHelper.GetParent(element);
            }

            return (T)element;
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

        /// <summary>
        /// The first element of the type among the element's visual descendants, none when it holds none.
        /// </summary>
        [CanBeNull]
        public static T FindChild<T>([NotNull] this DependencyObject element)
            where T : DependencyObject
        {
            for (var i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(element, i);
                var found = child as T ?? child.FindChild<T>();
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}

namespace QuabeNix.Controls
{
    using System.Windows;

    /// <summary>
    /// Shows or collapses an element through a boolean that a binding can set.
    /// </summary>
    public static class VisibilityManager
    {
        [NotNull]
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(VisibilityManager),
            new FrameworkPropertyMetadata(true, (d, e) => ((UIElement)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public static bool GetIsVisible([NotNull] UIElement element) => (bool)element.GetValue(IsVisibleProperty);

        public static void SetIsVisible([NotNull] UIElement element, bool value) => element.SetValue(IsVisibleProperty, value);
    }
}

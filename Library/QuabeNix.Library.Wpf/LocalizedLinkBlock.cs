namespace QuabeNix
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    /// <summary>
    /// A line of text that is a link.
    /// </summary>
    public class LocalizedLinkBlock : TextBlock
    {
        [NotNull]
        public static readonly DependencyProperty LinkTextProperty = DependencyProperty.Register(nameof(LinkText), typeof(string), typeof(LocalizedLinkBlock), new PropertyMetadata(null, LinkTextChanged));

        [NotNull]
        private readonly Hyperlink _link = new Hyperlink();

        public LocalizedLinkBlock()
        {
            _link.Click += (sender, e) => Click?.Invoke(this, e);
            Inlines.Add(_link);
        }

        /// <summary>
        /// The text of the link.
        /// </summary>
        [CanBeNull]
        public string LinkText
        {
            get { return (string)GetValue(LinkTextProperty); }
            set { SetValue(LinkTextProperty, value); }
        }

        public event RoutedEventHandler Click;

        private static void LinkTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var link = ((LocalizedLinkBlock)d)._link;
            link.Inlines.Clear();
            link.Inlines.Add(new Run((string)e.NewValue));
        }
    }
}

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
        public LocalizedLinkBlock()
        {
            var link = new Hyperlink();
            link.Click += (sender, e) => Click?.Invoke(this, e);
            Inlines.Add(link);
        }

        public event RoutedEventHandler Click;
    }
}

namespace QuabeNix.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    /// <summary>
    /// The programs' rich text box; Text is its document as plain text, for binding.
    /// </summary>
    public class AARichTextBox : RichTextBox
    {
        [NotNull]
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(AARichTextBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((AARichTextBox)d).ShowText((string)e.NewValue)));

        private bool _isUpdating;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            _isUpdating = true;
            Text = new TextRange(Document.ContentStart, Document.ContentEnd).Text.TrimEnd('\r', '\n');
            _isUpdating = false;
        }

        private void ShowText([CanBeNull] string text)
        {
            if (!_isUpdating)
            {
                Document = new FlowDocument(new Paragraph(new Run(text ?? string.Empty)));
            }
        }
    }
}

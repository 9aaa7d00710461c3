namespace QuabeNix.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The programs' content control; ContentChanged tells when its content is replaced.
    /// </summary>
    public class AAContentControl : ContentControl
    {
        public event DependencyPropertyChangedEventHandler ContentChanged;

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            ContentChanged?.Invoke(this, new DependencyPropertyChangedEventArgs(ContentProperty, oldContent, newContent));
        }
    }
}

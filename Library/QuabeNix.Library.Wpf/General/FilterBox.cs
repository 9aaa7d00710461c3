namespace QuabeNix.General
{
    using System;
    using System.Windows.Controls;

    /// <summary>
    /// The text box whose text filters a list.
    /// </summary>
    public class FilterBox : TextBox
    {
        /// <summary>
        /// Tells that the filter text changed.
        /// </summary>
        public event EventHandler FilterTextChanged;

        /// <summary>
        /// The text that the list is filtered by.
        /// </summary>
        [CanBeNull]
        public string FilterText => Text;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            FilterTextChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

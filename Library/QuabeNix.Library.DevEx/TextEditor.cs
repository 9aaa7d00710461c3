namespace QuabeNix.DevEx
{
    using DevExpress.Xpf.Editors;

    /// <summary>
    /// A one-line text box of the console's windows.
    /// </summary>
    public class TextEditor : TextEdit
    {
        /// <summary>
        /// Puts the text at the caret, in place of the selection.
        /// </summary>
        public void InsertText([NotNull] string text, bool focus)
        {
            SelectedText = text;
            CaretIndex = SelectionStart + text.Length;
            if (focus)
            {
                Focus();
            }
        }
    }
}

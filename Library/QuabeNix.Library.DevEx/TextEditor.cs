namespace QuabeNix.DevEx
{
    using DevExpress.Xpf.Editors;

    /// <summary>
    /// A one-line text box of the console's windows.
    /// </summary>
    public class TextEditor : TextEdit
    {
    }
}

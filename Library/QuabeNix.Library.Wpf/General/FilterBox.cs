namespace QuabeNix.General
{
    using System.Windows.Controls;

    /// <summary>
    /// The text box whose text filters a list.
    /// </summary>
    public class FilterBox : TextBox
    {
    }
}

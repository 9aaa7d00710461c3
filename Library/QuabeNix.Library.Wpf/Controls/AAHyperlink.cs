namespace QuabeNix.Controls
{
    using System.Windows.Documents;

    /// <summary>
    /// The programs' hyperlink.
    /// </summary>
    public class AAHyperlink : Hyperlink
    {
    }
}

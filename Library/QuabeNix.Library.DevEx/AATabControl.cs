namespace QuabeNix.DevEx
{
    using DevExpress.Xpf.Core;

    /// <summary>
    /// The programs' tab control.
    /// </summary>
    public class AATabControl : DXTabControl
    {
    }
}

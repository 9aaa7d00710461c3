namespace QuabeNix.DevEx
{
    using DevExpress.Xpf.Docking;

    /// <summary>
    /// A captioned panel of a docking layout; its ItemHeight is its share of its group's height.
    /// </summary>
    public class DockingPanel : BaseLayoutItem
    {
    }

    /// <summary>
    /// A group of docking panels, laid out in its Orientation.
    /// </summary>
    public class DockingGroup : LayoutGroup
    {
    }
}

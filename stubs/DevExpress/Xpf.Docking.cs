// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Docking: the layout manager and items are content controls, the
// group a stack panel.

using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class DockLayoutManager : ContentControl
    {
    }

    public class LayoutGroup : StackPanel
    {
    }

    public class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register(nameof(ItemHeight), typeof(GridLength), typeof(BaseLayoutItem), new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public object Caption { get; set; }

        public GridLength ItemHeight
        {
            get { return (GridLength)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }
    }
}

// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Core and DevExpress.Xpf.Utils.

using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXTabControl : TabControl
    {
        public new event EventHandler<TabControlSelectionChangedEventArgs> SelectionChanged;

        public void SelectTabItem(DXTabItem item)
        {
            SelectedItem = item;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionChanged?.Invoke(this, new TabControlSelectionChangedEventArgs { NewSelectedIndex = SelectedIndex, NewSelectedItem = SelectedItem });
        }
    }

    public class DXTabItem : TabItem
    {
    }

    public class TabControlSelectionChangedEventArgs : EventArgs
    {
        public int NewSelectedIndex { get; set; }

        public object NewSelectedItem { get; set; }
    }

    // DeploymentPreferencesControl only aliases this type; none of its members is named.
    public static class ApplicationThemeHelper
    {
    }
}

namespace DevExpress.Xpf.Utils
{
    public static class DependencyPropertyExtensions
    {
        public static object GetDefaultValue(this DependencyProperty property)
        {
            return property.DefaultMetadata.DefaultValue;
        }
    }
}

// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Grid (and the Native, Printing and TreeList namespaces it imports):
// the grid and the tree grid are WPF DataGrids, their views plain controls, their columns content elements.

using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.XtraGrid;

namespace DevExpress.Xpf.Grid
{
    public enum MultiSelectMode
    {
        None,
        Row,
        MultipleRow
    }

    public enum FilterPopupMode
    {
        CheckedList,
        Custom
    }

    public enum AllowedAnyOfFilters
    {
        AnyOf
    }

    public enum TreeDerivationMode
    {
        ChildNodesSelector
    }

    public interface IChildNodesSelector
    {
        IEnumerable SelectChildren(object item);
    }

    public class DataControlBase : DataGrid
    {
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(object), typeof(DataControlBase));

        public static readonly new DependencyProperty SelectionModeProperty =
            DependencyProperty.Register(nameof(SelectionMode), typeof(MultiSelectMode), typeof(DataControlBase), new FrameworkPropertyMetadata(MultiSelectMode.None, OnSelectionModeChanged));

        private DataViewBase _view;

        public DataControlBase()
        {
            base.SelectionMode = DataGridSelectionMode.Single;
        }

        public new IList SelectedItems
        {
            get { return GetValue(SelectedItemsProperty) as IList ?? base.SelectedItems; }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public new MultiSelectMode SelectionMode
        {
            get { return (MultiSelectMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public DataViewBase View
        {
            get { return _view; }
            set
            {
                _view = value;
                if (value != null)
                {
                    value.DataControl = this;
                }
            }
        }

        public string FilterString { get; set; }

        public bool IsFilterEnabled { get; set; } = true;

        public CriteriaOperator FilterCriteria { get; set; }

        public IValueConverter CriteriaConverter { get; set; }

        public bool ShowLoadingPanel { get; set; }

        public int VisibleRowCount => Items.Count;

        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        public event EventHandler<ItemsSourceChangedEventArgs> ItemsSourceChanged;

        public event RoutedEventHandler FilterChanged;

        public event EventHandler<PastingFromClipboardEventArgs> PastingFromClipboard;

        public int[] GetSelectedRowHandles()
        {
            return SelectedItems.Cast<object>().Select(item => Items.IndexOf(item)).Where(handle => handle >= 0).ToArray();
        }

        public void RefreshData()
        {
            Items.Refresh();
        }

        private static void OnSelectionModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataGrid)d).SelectionMode = (MultiSelectMode)e.NewValue == MultiSelectMode.None ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended;
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs());
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == SelectedItemProperty)
            {
                SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs { NewItem = e.NewValue });
            }
        }
    }

    // Its columns are shown as the data grid's (a row is its own data context, so a "RowData.Row.X" binding reads
    // X), and a column of custom sort mode sorts through CustomColumnSort.
    public class GridControl : DataControlBase
    {
        public GridControl()
        {
            AutoGenerateColumns = false;
            Columns = new GridColumnCollection(this);
            Columns.CollectionChanged += (sender, e) =>
            {
                base.Columns.Clear();
                foreach (var column in Columns)
                {
                    var path = GetPath(column);
                    base.Columns.Add(new DataGridTextColumn { Header = column.Header ?? column.Name, Binding = path == null ? null : new Binding(path), SortMemberPath = path });
                }
            };
        }

        public new GridColumnCollection Columns { get; }

        public ObservableCollection<GridSortInfo> SortInfo { get; } = new ObservableCollection<GridSortInfo>();

        public new event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;

        public object GetFocusedRow()
        {
            return CurrentItem;
        }

        internal static string GetPath(ColumnBase column)
        {
            return ((column.Binding as Binding)?.Path?.Path ?? column.FieldName)?.Replace("RowData.Row.", string.Empty);
        }

        protected override void OnSorting(DataGridSortingEventArgs e)
        {
            var column = Columns.FirstOrDefault(item => Equals(item.Header ?? item.Name, e.Column.Header) && item.SortMode == ColumnSortMode.Custom);
            if (column == null || !(CollectionViewSource.GetDefaultView(ItemsSource) is ListCollectionView view))
            {
                base.OnSorting(e);
                return;
            }

            var direction = e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            e.Column.SortDirection = direction;
            view.CustomSort = new CustomComparer(this, column, direction == ListSortDirection.Ascending ? 1 : -1);
            e.Handled = true;
        }

        private sealed class CustomComparer : IComparer
        {
            private readonly GridControl _grid;
            private readonly GridColumn _column;
            private readonly int _sign;

            public CustomComparer(GridControl grid, GridColumn column, int sign)
            {
                _grid = grid;
                _column = column;
                _sign = sign;
            }

            public int Compare(object x, object y)
            {
                var args = new CustomColumnSortEventArgs { Column = _column, Row1 = x, Row2 = y };
                _grid.CustomColumnSort?.Invoke(_grid, args);
                return _sign * (args.Handled ? args.Result : string.Compare(GetValue(x), GetValue(y), StringComparison.CurrentCultureIgnoreCase));
            }

            private string GetValue(object row)
            {
                var value = row;
                foreach (var name in (GetPath(_column) ?? string.Empty).Split('.'))
                {
                    value = value?.GetType().GetProperty(name)?.GetValue(value);
                }

                return Convert.ToString(value);
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs());
        }
    }

    public class TreeListControl : DataControlBase
    {
        public new ObservableCollection<TreeListColumn> Columns { get; } = new ObservableCollection<TreeListColumn>();

        public new event EventHandler<TreeListSelectionChangedEventArgs> SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionChanged?.Invoke(this, new TreeListSelectionChangedEventArgs { Action = CollectionChangeAction.Refresh });
        }
    }

    public class DataViewBase : Control
    {
        public static readonly DependencyProperty AllowColumnFilteringProperty =
            DependencyProperty.Register(nameof(AllowColumnFiltering), typeof(bool), typeof(DataViewBase), new FrameworkPropertyMetadata(true));

        public bool AllowColumnFiltering
        {
            get { return (bool)GetValue(AllowColumnFilteringProperty); }
            set { SetValue(AllowColumnFilteringProperty, value); }
        }

        public DataControlBase DataControl { get; internal set; }

        public int FocusedRowHandle { get; set; }
    }

    public class GridViewBase : DataViewBase
    {
        public GridControl Grid => DataControl as GridControl;
    }

    public class TableView : GridViewBase
    {
    }

    // The stand-in draws no rows, so its tree view holds no nodes to look up.
    public class TreeListView : DataViewBase
    {
        public TreeDerivationMode TreeDerivationMode { get; set; }

        public string ChildNodesPath { get; set; }

        public TreeListNode FocusedNode { get; set; }

        public event EventHandler<TreeListNodeFilterEventArgs> CustomNodeFilter;

        public TreeListNode GetNodeByContent(object content)
        {
            return null;
        }

        public TreeListNode GetNodeByRowHandle(int rowHandle)
        {
            return null;
        }

        public TreeListNode GetNodeByVisibleIndex(int visibleIndex)
        {
            return null;
        }

        public TreeListNode[] GetSelectedNodes()
        {
            return new TreeListNode[0];
        }
    }

    public class ColumnBase : FrameworkContentElement
    {
        public BindingBase Binding { get; set; }

        public string FieldName { get; set; }

        public object Header { get; set; }

        public double Width { get; set; }

        public int SortIndex { get; set; }

        public ColumnSortOrder SortOrder { get; set; }

        public ColumnSortMode SortMode { get; set; }

        public DefaultBoolean AllowSorting { get; set; }

        public DefaultBoolean AllowColumnFiltering { get; set; }

        public FilterPopupMode FilterPopupMode { get; set; }

        public AllowedAnyOfFilters AllowedAnyOfFilters { get; set; }

        public DataTemplate CustomColumnFilterPopupTemplate { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public ControlTemplate DisplayTemplate { get; set; }

        public UnboundColumnType UnboundType { get; set; }
    }

    public class GridColumn : ColumnBase
    {
        internal GridControl Owner { get; set; }

        public GridViewBase View => Owner?.View as GridViewBase;
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        private readonly GridControl _owner;

        public GridColumnCollection(GridControl owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.Owner = _owner;
            base.InsertItem(index, item);
        }
    }

    public class TreeListColumn : ColumnBase
    {
    }

    public class TreeListNode
    {
        public object Content { get; set; }

        public TreeListNode ParentNode { get; set; }

        public bool IsExpanded { get; set; }
    }

    public class TreeListViewHitInfo
    {
        public int RowHandle { get; set; }
    }

    public class RowData
    {
        public object Row { get; set; }
    }

    public class GridSortInfo
    {
        public string FieldName { get; set; }

        public ListSortDirection SortOrder { get; set; }
    }

    public class CustomComboBoxItem
    {
        public object DisplayValue { get; set; }

        public object EditValue { get; set; }
    }

    public class GridSelectionChangedEventArgs : EventArgs
    {
    }

    public class CurrentItemChangedEventArgs : EventArgs
    {
        public object NewItem { get; set; }
    }

    // Derives from CurrentItemChangedEventArgs so that a CurrentItemChanged-style handler can take the
    // SelectedItemChanged event, as GroupsListBox.xaml wires it.
    public class SelectedItemChangedEventArgs : CurrentItemChangedEventArgs
    {
    }

    public class ItemsSourceChangedEventArgs : EventArgs
    {
    }

    public class TreeListSelectionChangedEventArgs : EventArgs
    {
        public CollectionChangeAction Action { get; set; }

        public TreeListNode Node { get; set; }
    }

    public class TreeListNodeFilterEventArgs : EventArgs
    {
        public TreeListNode Node { get; set; }

        public bool Visible { get; set; }

        public bool Handled { get; set; }
    }

    public class PastingFromClipboardEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class CustomColumnSortEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }

        public object Row1 { get; set; }

        public object Row2 { get; set; }

        public int Result { get; set; }

        public bool Handled { get; set; }
    }

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public object Value { get; set; }

        public string DisplayText { get; set; }
    }

    public class FilterPopupEventArgs : EventArgs
    {
        public ComboBoxEdit ComboBoxEdit { get; set; }

        public bool Handled { get; set; }
    }
}

namespace DevExpress.Xpf.Grid.Native
{
    // ScheduleIdColumn and ScheduleNextRunColumn import this namespace but name none of its types; this
    // marker only keeps the namespace in being.
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Xpf.Grid.Printing
{
    // ScheduleIdColumn imports this namespace but names none of its types; this marker only keeps the
    // namespace in being.
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    // PackageEditor imports this namespace but names none of its types; this marker only keeps the
    // namespace in being.
    internal static class NamespaceMarker
    {
    }
}

// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Grid (and the Native, Printing and TreeList namespaces it imports):
// the grid and the tree grid are WPF DataGrids, their views content controls, their columns content elements.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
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

    // Its columns are built as data grid columns once it is initialized, and again when one of them changes, whatever
    // the order in which XAML adds them and sets their properties; a grid without columns shows its rows by name (else
    // as text).
    public class DataControlBase : DataGrid
    {
        // Setting a list selects its rows; a selection collection (ITableGridSelectedObjects) set here is kept up to date.
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(object), typeof(DataControlBase), new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));

        public static readonly new DependencyProperty SelectionModeProperty =
            DependencyProperty.Register(nameof(SelectionMode), typeof(MultiSelectMode), typeof(DataControlBase), new FrameworkPropertyMetadata(MultiSelectMode.None, OnSelectionModeChanged));

        private DataViewBase _view;
        private string _filterString;
        private CriteriaOperator _filterCriteria;

        public DataControlBase()
        {
            base.SelectionMode = DataGridSelectionMode.Single;
            CanSelectMultipleItems = true;
            AutoGenerateColumns = false;
            IsReadOnly = true;
        }

        public new IList SelectedItems
        {
            get { return base.SelectedItems; }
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

                (value as TreeListView)?.Refresh();
                BuildColumns();
            }
        }

        // A tree list shows only the nodes that its view's CustomNodeFilter keeps.
        public string FilterString
        {
            get { return _filterString; }
            set
            {
                if (_filterString != value)
                {
                    _filterString = value;
                    (View as TreeListView)?.ShowRows();
                    FilterChanged?.Invoke(this, new RoutedEventArgs());
                }
            }
        }

        public bool IsFilterEnabled { get; set; } = true;

        public CriteriaOperator FilterCriteria
        {
            get { return _filterCriteria; }
            set
            {
                if (_filterCriteria != value)
                {
                    _filterCriteria = value;
                    FilterChanged?.Invoke(this, new RoutedEventArgs());
                }
            }
        }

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

        internal virtual IEnumerable<ColumnBase> DeclaredColumns => Enumerable.Empty<ColumnBase>();

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new ArrayList(DeclaredColumns.ToList());
                for (var items = base.LogicalChildren; items != null && items.MoveNext();)
                {
                    children.Add(items.Current);
                }

                return children.GetEnumerator();
            }
        }

        internal void BuildColumns()
        {
            if (!IsInitialized)
            {
                return;
            }

            base.Columns.Clear();
            foreach (var column in DeclaredColumns)
            {
                base.Columns.Add(new CellColumn(column, base.Columns.Count == 0 ? View as TreeListView : null));
            }

            if (base.Columns.Count == 0)
            {
                base.Columns.Add(new DataGridTextColumn { Header = "Name", Binding = new PriorityBinding { Bindings = { new Binding("Name"), new Binding() } }, SortMemberPath = "Name" });
            }
        }

        // The columns are logical children, so that they get Loaded, as their code expects.
        internal void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (ColumnBase column in e.OldItems ?? new ColumnBase[0])
            {
                column.Owner = null;
                RemoveLogicalChild(column);
            }

            foreach (ColumnBase column in e.NewItems ?? new ColumnBase[0])
            {
                column.Owner = this;
                AddLogicalChild(column);
            }

            BuildColumns();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            BuildColumns();
        }

        // The rows are read-only: Delete goes on to the bindings around the grid, as DevExpress has no Delete of its own.
        protected override void OnCanExecuteDelete(CanExecuteRoutedEventArgs e)
        {
        }

        // Ctrl+V asks the handlers to paste; when one does, the key goes no further.
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control && PastingFromClipboard != null)
            {
                var args = new PastingFromClipboardEventArgs();
                PastingFromClipboard(this, args);
                e.Handled = args.Handled;
            }
        }

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is IList rows)
            {
                var grid = (DataGrid)d;
                grid.UnselectAll();
                foreach (var row in rows)
                {
                    grid.SelectedItems.Add(row);
                }
            }
        }

        // A data grid of single selection refuses any change of its SelectedItems, which DevExpress lets the code make in
        // every mode: so a click selects one row, but the code (and Ctrl or Shift) may select several.
        private static void OnSelectionModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (DataControlBase)d;
            ((DataGrid)grid).SelectionMode = (MultiSelectMode)e.NewValue == MultiSelectMode.None ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended;
            grid.CanSelectMultipleItems = true;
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

    // A column of custom sort mode sorts through CustomColumnSort.
    public class GridControl : DataControlBase
    {
        public GridControl()
        {
            Columns.CollectionChanged += OnColumnsChanged;
        }

        public new GridColumnCollection Columns { get; } = new GridColumnCollection();

        internal override IEnumerable<ColumnBase> DeclaredColumns => Columns;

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
            var column = (e.Column as CellColumn)?.Column as GridColumn;
            if (column?.SortMode != ColumnSortMode.Custom || !(CollectionViewSource.GetDefaultView(ItemsSource) is ListCollectionView view))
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

    // Its rows are the contents of the nodes that its view derives from the items source and shows: those whose
    // parents are expanded.
    public class TreeListControl : DataControlBase
    {
        static TreeListControl()
        {
            ItemsSourceProperty.OverrideMetadata(typeof(TreeListControl), new FrameworkPropertyMetadata(null, null, (d, value) => ((TreeListControl)d).ShowTree((IEnumerable)value)));
        }

        // Its rows keep the tree's order.
        public TreeListControl()
        {
            CanUserSortColumns = false;
            Columns.CollectionChanged += OnColumnsChanged;
        }

        public new ObservableCollection<TreeListColumn> Columns { get; } = new ObservableCollection<TreeListColumn>();

        internal override IEnumerable<ColumnBase> DeclaredColumns => Columns;

        internal IEnumerable Source { get; private set; }

        internal ObservableCollection<object> Rows { get; } = new ObservableCollection<object>();

        private object ShowTree(IEnumerable source)
        {
            Source = source;
            (View as TreeListView)?.Refresh();
            return source == null ? null : Rows;
        }

        public new event EventHandler<TreeListSelectionChangedEventArgs> SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionChanged?.Invoke(this, new TreeListSelectionChangedEventArgs { Action = CollectionChangeAction.Refresh });
        }
    }

    public class DataViewBase : ContentControl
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

        public event EventHandler<FilterPopupEventArgs> ShowFilterPopup;

        internal void OnShowFilterPopup(FilterPopupEventArgs e)
        {
            ShowFilterPopup?.Invoke(this, e);
        }
    }

    public class GridViewBase : DataViewBase
    {
        public GridControl Grid => DataControl as GridControl;
    }

    public class TableView : GridViewBase
    {
    }

    // Its nodes are the tree control's items and, under each, the children its ChildNodesSelector selects; a node's row
    // handle is its place among the rows shown. Its RowTemplateSelector chooses the template of a row's first cell.
    public class TreeListView : DataViewBase
    {
        private readonly List<TreeListNode> _nodes = new List<TreeListNode>();
        private readonly List<INotifyCollectionChanged> _sources = new List<INotifyCollectionChanged>();
        private bool _showingRows;
        private bool _showRowsAgain;

        public TreeDerivationMode TreeDerivationMode { get; set; }

        public string ChildNodesPath { get; set; }

        public IChildNodesSelector ChildNodesSelector { get; set; }

        public DataTemplateSelector RowTemplateSelector { get; set; }

        public TreeListNode FocusedNode { get; set; }

        public event EventHandler<TreeListNodeFilterEventArgs> CustomNodeFilter;

        internal IEnumerable<TreeListNode> AllNodes => _nodes;

        public TreeListNode GetNodeByContent(object content)
        {
            return _nodes.FirstOrDefault(node => Equals(node.Content, content));
        }

        public TreeListNode GetNodeByRowHandle(int rowHandle)
        {
            var rows = (DataControl as TreeListControl)?.Rows;
            return rows != null && rowHandle >= 0 && rowHandle < rows.Count ? GetNodeByContent(rows[rowHandle]) : null;
        }

        public TreeListNode GetNodeByVisibleIndex(int visibleIndex)
        {
            return GetNodeByRowHandle(visibleIndex);
        }

        public TreeListNode[] GetSelectedNodes()
        {
            return (DataControl?.SelectedItems.Cast<object>() ?? Enumerable.Empty<object>()).Select(GetNodeByContent).Where(node => node != null).ToArray();
        }

        // Derives the nodes again, keeping those of the same contents (and so their expansion), and again whenever one
        // of the collections they come from changes.
        internal void Refresh()
        {
            var oldNodes = new Dictionary<object, TreeListNode>();
            _nodes.Where(node => node.Content != null).ToList().ForEach(node => oldNodes[node.Content] = node);
            _sources.ForEach(source => source.CollectionChanged -= OnSourceChanged);
            _sources.Clear();
            _nodes.Clear();
            AddNodes((DataControl as TreeListControl)?.Source, null, oldNodes);
            _nodes.ForEach(node => node.OnChildrenChanged());
            ShowRows();
        }

        // Brings the tree control's rows to the nodes whose parents are all expanded, moving rather than replacing
        // those it keeps, so that they stay selected.
        internal void ShowRows()
        {
            var rows = (DataControl as TreeListControl)?.Rows;
            if (rows == null)
            {
                return;
            }

            _showRowsAgain = _showingRows;
            if (_showingRows)
            {
                return;
            }

            _showingRows = true;
            try
            {
                do
                {
                    _showRowsAgain = false;
                    var shown = _nodes.Where(node => node.IsShown && IsKept(node)).Select(node => node.Content).ToList();
                    for (var index = 0; index < shown.Count; index++)
                    {
                        var oldIndex = rows.IndexOf(shown[index]);
                        if (oldIndex < 0)
                        {
                            rows.Insert(index, shown[index]);
                        }
                        else if (oldIndex != index)
                        {
                            rows.Move(oldIndex, index);
                        }
                    }

                    while (rows.Count > shown.Count)
                    {
                        rows.RemoveAt(rows.Count - 1);
                    }
                }
                while (_showRowsAgain);
            }
            finally
            {
                _showingRows = false;
            }
        }

        // With a filter string, a node is kept when CustomNodeFilter keeps it or leaves it to the view.
        private bool IsKept(TreeListNode node)
        {
            if (string.IsNullOrEmpty(DataControl.FilterString))
            {
                return true;
            }

            var args = new TreeListNodeFilterEventArgs { Node = node, Visible = true };
            CustomNodeFilter?.Invoke(this, args);
            return !args.Handled || args.Visible;
        }

        private void AddNodes(IEnumerable items, TreeListNode parent, Dictionary<object, TreeListNode> oldNodes)
        {
            if (items is INotifyCollectionChanged source)
            {
                source.CollectionChanged += OnSourceChanged;
                _sources.Add(source);
            }

            foreach (var item in items ?? new object[0])
            {
                var node = item != null && oldNodes.TryGetValue(item, out var oldNode) ? oldNode : new TreeListNode { Content = item };
                node.ParentNode = parent;
                node.View = this;
                _nodes.Add(node);
                AddNodes(ChildNodesSelector?.SelectChildren(item), node, oldNodes);
            }
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }
    }

    public class ColumnBase : FrameworkContentElement
    {
        private BindingBase _binding;
        private string _fieldName;
        private object _header;
        private DataTemplate _cellTemplate;

        public BindingBase Binding
        {
            get { return _binding; }
            set { Change(ref _binding, value); }
        }

        public string FieldName
        {
            get { return _fieldName; }
            set { Change(ref _fieldName, value); }
        }

        public object Header
        {
            get { return _header; }
            set { Change(ref _header, value); }
        }

        public double Width { get; set; }

        public int SortIndex { get; set; }

        public ColumnSortOrder SortOrder { get; set; }

        public ColumnSortMode SortMode { get; set; }

        public DefaultBoolean AllowSorting { get; set; }

        public DefaultBoolean AllowColumnFiltering { get; set; }

        public FilterPopupMode FilterPopupMode { get; set; }

        public AllowedAnyOfFilters AllowedAnyOfFilters { get; set; }

        public DataTemplate CustomColumnFilterPopupTemplate { get; set; }

        public bool Visible { get; set; } = true;

        public DataTemplate CellTemplate
        {
            get { return _cellTemplate; }
            set { Change(ref _cellTemplate, value); }
        }

        public ControlTemplate DisplayTemplate { get; set; }

        public UnboundColumnType UnboundType { get; set; }

        internal DataControlBase Owner { get; set; }

        private void Change<T>(ref T field, T value)
        {
            if (!Equals(field, value))
            {
                field = value;
                Owner?.BuildColumns();
            }
        }
    }

    public class GridColumn : ColumnBase
    {
        public GridViewBase View => Owner?.View as GridViewBase;
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
    }

    public class TreeListColumn : ColumnBase
    {
    }

    public class TreeListNode : INotifyPropertyChanged
    {
        private bool _isExpanded;

        public event PropertyChangedEventHandler PropertyChanged;

        public object Content { get; set; }

        public TreeListNode ParentNode { get; set; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExpanded)));
                    View?.ShowRows();
                }
            }
        }

        public bool HasChildren => View?.AllNodes.Any(node => node.ParentNode == this) == true;

        internal TreeListView View { get; set; }

        internal int Level => ParentNode == null ? 0 : ParentNode.Level + 1;

        internal bool IsShown => ParentNode == null || ParentNode.IsExpanded && ParentNode.IsShown;

        internal void OnChildrenChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasChildren)));
        }
    }

    public class TreeListViewHitInfo
    {
        public int RowHandle { get; set; }
    }

    public class RowData
    {
        public object Row { get; set; }
    }

    // What a column's cell template shows: the cell's row, as "RowData.Row.X" reads it.
    internal sealed class CellData
    {
        public CellData(RowData rowData)
        {
            RowData = rowData;
        }

        public RowData RowData { get; }
    }

    // The data grid column that shows a column: its cell template, else its binding's text (a row is the cell's data
    // context, so a "RowData.Row.X" binding reads X). The first column of a tree list also indents a row by its level
    // and expands its node, and shows the row template that the view's RowTemplateSelector chooses. A column that allows
    // filtering, and whose view's ShowFilterPopup fills its popup, shows a button after its header that opens the popup.
    internal sealed class CellColumn : DataGridTextColumn
    {
        private static readonly Style _expanderStyle = CreateExpanderStyle();
        private readonly TreeListView _tree;

        public CellColumn(ColumnBase column, TreeListView tree)
        {
            Column = column;
            _tree = tree;
            var path = GridControl.GetPath(column);
            Header = CreateHeader(column, column.Header ?? column.FieldName ?? path);
            Binding = column.Binding is Binding binding && binding.Path?.Path != path
                ? new Binding(path) { Converter = binding.Converter, ConverterParameter = binding.ConverterParameter, StringFormat = binding.StringFormat }
                : column.Binding ?? (path == null ? null : new Binding(path));
            SortMemberPath = path;
            Visibility = column.Visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public ColumnBase Column { get; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var rowData = new RowData { Row = dataItem };
            var rowTemplate = _tree?.RowTemplateSelector?.SelectTemplate(rowData, cell);
            var element = rowTemplate != null ? new ContentPresenter { Content = rowData, ContentTemplate = rowTemplate }
                : Column.CellTemplate != null ? new ContentPresenter { Content = new CellData(rowData), ContentTemplate = Column.CellTemplate }
                : base.GenerateElement(cell, dataItem);
            var node = _tree?.GetNodeByContent(dataItem);
            if (node == null)
            {
                return element;
            }

            var expander = new Expander { DataContext = node, Style = _expanderStyle };
            expander.SetBinding(Expander.IsExpandedProperty, new Binding(nameof(TreeListNode.IsExpanded)) { Mode = BindingMode.TwoWay });
            var panel = new DockPanel { Margin = new Thickness(node.Level * 16, 0, 0, 0) };
            panel.Children.Add(expander);
            panel.Children.Add(element);
            return panel;
        }

        private static object CreateHeader(ColumnBase column, object header)
        {
            var menu = new ContextMenu();
            if (column.AllowColumnFiltering != DefaultBoolean.True || column.Owner?.View?.AllowColumnFiltering != true || !FillFilterPopup(menu, column))
            {
                return header;
            }

            var button = new Button { Content = "\u25BE", ContextMenu = menu, Margin = new Thickness(4, 0, 0, 0) };
            menu.PlacementTarget = button;
            menu.Opened += (sender, e) => FillFilterPopup(menu, column);
            button.Click += (sender, e) => menu.IsOpen = true;
            return new StackPanel { Orientation = Orientation.Horizontal, Children = { new ContentPresenter { Content = header }, button } };
        }

        // The values that the view's ShowFilterPopup fills in, each checked when the grid's filter keeps it; checking
        // them sets the grid's FilterCriteria to the column's value being any of those checked (none: no filter).
        private static bool FillFilterPopup(ContextMenu menu, ColumnBase column)
        {
            var grid = column.Owner;
            var box = new ComboBoxEdit();
            grid.View.OnShowFilterPopup(new FilterPopupEventArgs { Column = column, ComboBoxEdit = box });
            var path = GridControl.GetPath(column);
            var filter = grid.FilterCriteria as InOperator;
            var chosen = filter != null && (filter.LeftOperand as OperandProperty)?.PropertyName == path ? filter.Operands.OfType<OperandValue>().Select(operand => operand.Value).ToList() : new List<object>();
            menu.Items.Clear();
            foreach (var item in (box.ItemsSource ?? new object[0]).OfType<CustomComboBoxItem>())
            {
                var menuItem = new MenuItem { Header = item.DisplayValue, IsCheckable = true, StaysOpenOnClick = true, IsChecked = chosen.Contains(item.EditValue) };
                menuItem.Click += (sender, e) =>
                {
                    chosen.Remove(item.EditValue);
                    if (menuItem.IsChecked)
                    {
                        chosen.Add(item.EditValue);
                    }

                    var criteria = new InOperator { LeftOperand = new OperandProperty { PropertyName = path } };
                    criteria.Operands.AddRange(chosen.Select(value => new OperandValue { Value = value }));
                    grid.FilterCriteria = chosen.Count == 0 ? null : criteria;
                };
                menu.Items.Add(menuItem);
            }

            return menu.Items.Count > 0;
        }

        // A node without children keeps its expander's place but does not show it.
        private static Style CreateExpanderStyle()
        {
            var hidden = new DataTrigger { Binding = new Binding(nameof(TreeListNode.HasChildren)), Value = false };
            hidden.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Hidden));
            var style = new Style(typeof(Expander));
            style.Triggers.Add(hidden);
            return style;
        }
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
        public ColumnBase Column { get; set; }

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

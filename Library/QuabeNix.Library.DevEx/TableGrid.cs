namespace QuabeNix.DevEx
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using DevExpress.Data.Filtering;
    using DevExpress.Xpf.Data;
    using DevExpress.Xpf.Grid;
    using QuabeNix.Containers;
    using QuabeNix.Controls;
    using QuabeNix.General;

    /// <summary>
    /// The programs' grid: a filter box filters its rows by their text, and its column filters keep the rows whose value
    /// is one of those chosen (a paged source is fetched again with them); its selection is kept in SelectedObjects, and a
    /// row's double-click opens it (ApplicationCommands.Open, the row its parameter).
    /// </summary>
    public class TableGrid : GridControl
    {
        [NotNull]
        public static readonly DependencyProperty SelectedObjectsProperty = DependencyProperty.Register(nameof(SelectedObjects), typeof(ITableGridSelectedObjects), typeof(TableGrid),
            new FrameworkPropertyMetadata(null, (d, e) => ((TableGrid)d).UpdateSelectedObjects()));

        [NotNull]
        public static readonly DependencyProperty FilterBoxProperty = DependencyProperty.Register(nameof(FilterBox), typeof(FilterBox), typeof(TableGrid),
            new FrameworkPropertyMetadata(null, (d, e) => ((TableGrid)d).OnFilterBoxChanged((FilterBox)e.OldValue, (FilterBox)e.NewValue)));

        // A grid always has a view: a table view until XAML sets one (or a TableGridView placed alone makes its own).
        public TableGrid()
        {
            View = new TableGridView();
            FilterChanged += (sender, e) => OnFilterChanged();
            CustomColumnSort += (sender, e) => (e.Column as TableGridColumn)?.CustomColumnSort.Publish(sender, e);
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, (sender, e) => CopySelection(), (sender, e) => e.CanExecute = CopyToDataObject != null && SelectedItems.Count > 0));
        }

        /// <summary>
        /// Asks for the selected rows' data when they are copied.
        /// </summary>
        public event EventHandler<CopyToDataObjectArgs> CopyToDataObject;

        [CanBeNull]
        public ITableGridSelectedObjects SelectedObjects
        {
            get => (ITableGridSelectedObjects)GetValue(SelectedObjectsProperty);
            set => SetValue(SelectedObjectsProperty, value);
        }

        /// <summary>
        /// The box whose text filters the rows.
        /// </summary>
        [CanBeNull]
        public FilterBox FilterBox
        {
            get => (FilterBox)GetValue(FilterBoxProperty);
            set => SetValue(FilterBoxProperty, value);
        }

        [NotNull]
        public new TableGridView View
        {
            get => (TableGridView)base.View;
            set => base.View = value;
        }

        /// <summary>
        /// Shows only the rows one of whose columns holds the text and that the column filters keep.
        /// </summary>
        public void ApplyTextFilter([CanBeNull] string text)
        {
            var values = ItemsSource is PagedAsyncSource ? null : FilterCriteria as InOperator;
            var name = (values?.LeftOperand as OperandProperty)?.PropertyName ?? string.Empty;
            Items.Filter = text.IsEmpty() && values == null ? null : new Predicate<object>(row =>
                (text.IsEmpty() || Columns.Any(column => GetText(column, row).ContainsOrdinalIgnoreCase(text)))
                && (values == null || values.Operands.OfType<OperandValue>().Any(value => Equals(value.Value, row.Reflect().GetPropertyValue(name)))));
        }

        private void OnFilterChanged()
        {
            if (ItemsSource is PagedAsyncSource)
            {
                View.RefreshDataSourceAsync();
            }
            else
            {
                ApplyTextFilter(FilterBox?.Text);
            }
        }

        /// <summary>
        /// The row's place among the rows shown, -1 for one not shown.
        /// </summary>
        public int GetRowHandleByRowObject([CanBeNull] object row) => row == null ? -1 : Items.IndexOf(row);

        /// <summary>
        /// The rows shown, in their order.
        /// </summary>
        [NotNull]
        public IEnumerable<object> AllRows => Items.Cast<object>();

        /// <summary>
        /// The places of the rows shown.
        /// </summary>
        [NotNull]
        public IEnumerable<int> AllRowHandles => Enumerable.Range(0, Items.Count);

        /// <summary>
        /// Whether the mouse event happened over one of the rows.
        /// </summary>
        public bool IsMouseOverItem([NotNull] MouseEventArgs e) => GetRowUnderMouse(e) != null;

        public void SelectRows([NotNull] params object[] rows) => SelectRows((IEnumerable)rows);

        public void SelectRows([NotNull] IEnumerable rows)
        {
            UnselectAll();
            foreach (var row in rows.Cast<object>().Where(row => row != null))
            {
                SelectedItems.Add(row);
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            UpdateSelectedObjects();
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var row = GetRowUnderMouse(e)?.Item;
            if (row != null && ApplicationCommands.Open.CanExecute(row, this))
            {
                ApplicationCommands.Open.Execute(row, this);
            }
        }

        [CanBeNull]
        private DataGridRow GetRowUnderMouse([NotNull] MouseEventArgs e) => ItemsControl.ContainerFromElement(this, e.OriginalSource as DependencyObject) as DataGridRow;

        [NotNull]
        private static string GetText([NotNull] GridColumn column, [CanBeNull] object row) =>
            row.Reflect().GetPropertyValue(((column.Binding as Binding)?.Path?.Path ?? column.FieldName ?? string.Empty).Replace("RowData.Row.", string.Empty)).AsString();

        private void OnFilterBoxChanged([CanBeNull] FilterBox oldBox, [CanBeNull] FilterBox newBox)
        {
            if (oldBox != null)
            {
                oldBox.TextChanged -= FilterBox_TextChanged;
            }

            if (newBox != null)
            {
                newBox.TextChanged += FilterBox_TextChanged;
            }
        }

        private void FilterBox_TextChanged(object sender, TextChangedEventArgs e) => ApplyTextFilter(FilterBox?.Text);

        private void CopySelection()
        {
            var dataObject = new DataObject();
            CopyToDataObject?.Invoke(this, new CopyToDataObjectArgs(dataObject));
            Clipboard.SetDataObject(dataObject);
        }

        private void UpdateSelectedObjects()
        {
            var selected = SelectedItems.Cast<object>().ToList();
            SelectedObjects?.Reset(selected);
            (GetValue(SelectedItemsProperty) as ITableGridSelectedObjects)?.Reset(selected);
        }
    }

    /// <summary>
    /// The grid's view: it selects rows and sorts them again. Placed on its own, it shows a grid of its own.
    /// </summary>
    public class TableGridView : TableView
    {
        public TableGridView()
        {
            ShowFilterPopup += (sender, e) => (e.Column as TableGridColumn)?.ShowFilterPopup(e);
        }

        [NotNull]
        public new TableGrid Grid => (TableGrid)DataControl;

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            if (DataControl == null)
            {
                Content = new TableGrid { View = this };
            }
        }

        public bool AllowPaging { get; set; }

        public int PageSize { get; set; }

        public bool SuppressFilterPanel { get; set; }

        public void SelectRows([NotNull] IEnumerable rows) => Grid.SelectRows(rows);

        /// <summary>
        /// Selects the row alone.
        /// </summary>
        public void SelectOneRow([CanBeNull] object row)
        {
            Grid.UnselectAll();
            SelectRowObject(row);
        }

        public void SelectRowObject([CanBeNull] object row)
        {
            if (row != null)
            {
                Grid.SelectedItems.Add(row);
            }
        }

        public void ReapplySort() => Grid.Items.Refresh();

        public void QueueReapplySort() => Dispatcher.BeginInvoke(new Action(ReapplySort));

        /// <summary>
        /// Fetches the page of a paged source again, with the grid's filter.
        /// </summary>
        public void RefreshDataSourceAsync() => Dispatcher.BeginInvoke(new Action(() =>
        {
            if (Grid.ItemsSource is PagedAsyncSource source)
            {
                source.PageSize = PageSize;
                source.Fetch(Grid.CriteriaConverter?.Convert(Grid.FilterCriteria, typeof(object), null, CultureInfo.CurrentCulture));
            }
        }));
    }

    public class TableGridColumn : GridColumn
    {
        /// <summary>
        /// Sorts the column's rows when its SortMode is Custom.
        /// </summary>
        [NotNull]
        public NotifyEvent<CustomColumnSortEventArgs> CustomColumnSort { get; } = new NotifyEvent<CustomColumnSortEventArgs>();

        /// <summary>
        /// A binding of the row's property at the path.
        /// </summary>
        [NotNull]
        protected Binding BindingHelper([NotNull] string path) => new Binding(path);

        /// <summary>
        /// Fills the column's filter list; a column that fills it sets e.Handled.
        /// </summary>
        protected internal virtual void ShowFilterPopup([NotNull] FilterPopupEventArgs e)
        {
        }
    }
}

namespace QuabeNix.DevEx
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using DevExpress.Xpf.Grid;
    using QuabeNix.Controls;

    /// <summary>
    /// The programs' tree grid: Copy asks CanCopy whether it may, and CopyToDataObject for what it puts on the
    /// clipboard.
    /// </summary>
    public class TreeGrid : TreeListControl
    {
        public TreeGrid()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, (sender, e) => Copy(), (sender, e) => CanCopy?.Invoke(this, e)));
        }

        public event CanExecuteRoutedEventHandler CanCopy;

        public event EventHandler<CopyToDataObjectArgs> CopyToDataObject;

        [NotNull]
        public new TreeGridView View
        {
            get => (TreeGridView)base.View;
            set => base.View = value;
        }

        /// <summary>
        /// Adds the node's row to the selection.
        /// </summary>
        public void SelectItem([CanBeNull] TreeListNode node)
        {
            if (node?.Content != null)
            {
                SelectedItems.Add(node.Content);
            }
        }

        [NotNull]
        public TreeListNode[] GetSelectedNodes() => View.GetSelectedNodes();

        private void Copy()
        {
            var dataObject = new DataObject();
            CopyToDataObject?.Invoke(this, new CopyToDataObjectArgs(dataObject));
            Clipboard.SetDataObject(dataObject, true);
        }
    }

    /// <summary>
    /// The tree grid's view: it finds, expands and lists the nodes of the rows.
    /// </summary>
    public class TreeGridView : TreeListView
    {
        [NotNull]
        public TreeGrid Tree => (TreeGrid)DataControl;

        /// <summary>
        /// Expands the node of the row.
        /// </summary>
        public void ExpandNode([CanBeNull] object content)
        {
            var node = content == null ? null : GetNodeByContent(content);
            if (node != null)
            {
                node.IsExpanded = true;
            }
        }

        /// <summary>
        /// The rows of the top level whose nodes are expanded.
        /// </summary>
        [NotNull]
        public IEnumerable<T> GetExpandedNodes<T>()
        {
            return (DataControl?.ItemsSource ?? Enumerable.Empty<object>()).OfType<T>().Where(item => GetNodeByContent(item) is { ParentNode: null, IsExpanded: true });
        }
    }

    public class TreeGridColumn : TreeListColumn
    {
    }
}

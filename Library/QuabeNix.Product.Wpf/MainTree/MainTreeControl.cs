namespace QuabeNix.MainTree
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using DevExpress.Xpf.Grid;
    using QuabeNix.Controls;

    /// <summary>
    /// The tree of the main window's nodes. It copies and pastes through the clipboard, takes drops, and keeps a
    /// selection of several nodes besides the selected one.
    /// </summary>
    public class MainTreeControl : TreeView
    {
        [NotNull]
        private readonly List<MainTreeNode> _selectedNodes = new List<MainTreeNode>();

        public MainTreeControl()
        {
            var template = new HierarchicalDataTemplate { ItemsSource = new Binding(nameof(MainTreeNode.Children)) };
            template.VisualTree = new FrameworkElementFactory(typeof(TextBlock));
            template.VisualTree.SetBinding(TextBlock.TextProperty, new Binding(nameof(MainTreeNode.Name)));
            ItemTemplate = template;
            var style = new Style(typeof(TreeViewItem));
            style.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding(nameof(MainTreeNode.IsExpanded)) { Mode = BindingMode.TwoWay }));
            style.Setters.Add(new Setter(TreeViewItem.IsSelectedProperty, new Binding(nameof(MainTreeNode.IsSelected)) { Mode = BindingMode.TwoWay }));
            ItemContainerStyle = style;
            AllowDrop = true;
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, (sender, e) => Copy(), (sender, e) => e.CanExecute = SelectedNode != null));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, (sender, e) => PasteFromClipboard?.Invoke(this, EventArgs.Empty)));

            // Enter, or a double-click on a node (OnMouseDoubleClick), opens the selected node, where a window binds ApplicationCommands.Open.
            InputBindings.Add(new KeyBinding(ApplicationCommands.Open, Key.Enter, ModifierKeys.None));
        }

        /// <summary>
        /// The data format of dragged or copied nodes: their keys, one a line.
        /// </summary>
        private const string NodeKeysFormat = "QuabeNix.MainTree.NodeKeys";

        [CanBeNull]
        private Point? _dragStart;

        public event EventHandler<MainTreeCanDropEventArgs> CanDropOnNode;

        public event EventHandler<CopyToDataObjectArgs> CopyToDataObject;

        public event EventHandler<MainTreeDropEventArgs> DropOnNode;

        public event EventHandler PasteFromClipboard;

        /// <summary>
        /// Raised before nodes are moved under another parent; the packages' moves handle it.
        /// </summary>
        public event EventHandler<MainTreePreviewNodeMoveArgs> PreviewNodeMove;

        /// <summary>
        /// Raised to move nodes under another parent once PreviewNodeMove allows it, or to copy them there (a paste).
        /// </summary>
        public event EventHandler<MainTreePreviewNodeMoveArgs> MoveNodes;

        public event EventHandler SelectionChanged;

        [NotNull]
        public IEnumerable<MainTreeNode> AllNodes => (ItemsSource ?? new MainTreeNode[0]).OfType<MainTreeNode>().SelectMany(node => node.SelfAndDescendants());

        /// <summary>
        /// Whether the root nodes keep the order they are added in, as while the tree is filled.
        /// </summary>
        public bool IsRootFreezeSort { get; set; }

        [CanBeNull]
        public MainTreeNode SelectedNode
        {
            get => SelectedItem as MainTreeNode;
            set
            {
                if (value == null)
                {
                    if (SelectedNode != null)
                    {
                        SelectedNode.IsSelected = false;
                    }

                    return;
                }

                for (var parent = value.ParentNode; parent != null; parent = parent.ParentNode)
                {
                    parent.IsExpanded = true;
                }

                value.IsSelected = true;
            }
        }

        [NotNull]
        public IEnumerable<MainTreeNode> SelectedNodes => _selectedNodes.Union(new[] { SelectedNode }.Where(node => node != null));

        public void AddSelectedNode([NotNull] MainTreeNode node)
        {
            if (!_selectedNodes.Contains(node))
            {
                _selectedNodes.Add(node);
            }
        }

        public void DeselectAll()
        {
            _selectedNodes.Clear();
            SelectedNode = null;
        }

        public void CollapseNode([NotNull] MainTreeNode node) => node.IsExpanded = false;

        public void ExpandNode([NotNull] MainTreeNode node) => node.IsExpanded = true;

        [NotNull]
        public IEnumerable<MainTreeNode> GetExpandedNodes() => AllNodes.Where(node => node.IsExpanded);

        [CanBeNull]
        public MainTreeNode FindNode([NotNull] Predicate<MainTreeNode> predicate) => AllNodes.FirstOrDefault(node => predicate(node));

        [NotNull]
        public IEnumerable<MainTreeNode> GetSelectedNodesAndChildren() => SelectedNodes.SelectMany(node => node.SelfAndDescendants()).Distinct();

        /// <summary>
        /// Puts the nodes' names into the data object as text, one a line.
        /// </summary>
        public void CopyNodesToDataObject([NotNull] DataObject dataObject, [NotNull] List<MainTreeNode> nodes)
        {
            dataObject.SetText(string.Join(Environment.NewLine, nodes.Select(node => node.Name)));
            dataObject.SetData(NodeKeysFormat, string.Join("\n", nodes.Select(node => node.NodeKey)));
        }

        /// <summary>
        /// Pastes nodes that the tree copied: copies of them under the selected node (MoveNodes). False when the
        /// clipboard holds none, to leave the paste to the PasteFromClipboard handler.
        /// </summary>
        public bool PasteNodesFromClipboard()
        {
            var nodes = GetNodes(ClipboardEx.GetDataObject());
            if (nodes.Count == 0)
            {
                return false;
            }

            MoveNodes?.Invoke(this, new MainTreePreviewNodeMoveArgs(SelectedNode, nodes) { Result = MainTreePreviewNodeMoveResult.Copy });
            return true;
        }

        /// <summary>
        /// Whether the data holds nodes of the tree, dragged onto a node other than those.
        /// </summary>
        private bool IsNodeMove([NotNull] IDataObject data, [CanBeNull] MainTreeNode node)
        {
            var nodes = GetNodes(data);
            return node != null && nodes.Any() && !nodes.Contains(node);
        }

        /// <summary>
        /// The tree's nodes whose keys the data holds.
        /// </summary>
        [NotNull]
        private List<MainTreeNode> GetNodes([NotNull] IDataObject data)
        {
            var keys = (data.GetDataPresent(NodeKeysFormat) ? (string)data.GetData(NodeKeysFormat) : string.Empty).Split('\n');
            return AllNodes.Where(node => keys.Contains(node.NodeKey)).ToList();
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            if (!IsMultiselect || !Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                _selectedNodes.Clear();
            }
            else if (e.OldValue is MainTreeNode oldNode)
            {
                AddSelectedNode(oldNode);
            }

            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sends Open for a double-click on a node; the node's TreeViewItem handles the click, so no MouseBinding sees it.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.ChangedButton == MouseButton.Left && NodeAt(e.OriginalSource) != null && ApplicationCommands.Open.CanExecute(null, this))
            {
                ApplicationCommands.Open.Execute(null, this);
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            _dragStart = NodeAt(e.OriginalSource) == null ? (Point?)null : e.GetPosition(this);
        }

        /// <summary>
        /// Drags the selected nodes once the mouse has moved far enough with the button down on a node.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            var offset = e.GetPosition(this) - (_dragStart ?? default(Point));
            if (_dragStart == null || e.LeftButton != MouseButtonState.Pressed || SelectedNode == null
                || Math.Abs(offset.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(offset.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            _dragStart = null;
            var data = new DataObject();
            CopyNodesToDataObject(data, SelectedNodes.ToList());
            DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            var node = NodeAt(e.OriginalSource);
            var args = new MainTreeCanDropEventArgs(e.Data, node);
            CanDropOnNode?.Invoke(this, args);
            e.Effects = args.CanDrop ? DragDropEffects.Copy : IsNodeMove(e.Data, node) ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            var node = NodeAt(e.OriginalSource);
            if (IsNodeMove(e.Data, node))
            {
                // Nodes dragged in the tree: moved under the node once PreviewNodeMove allows it.
                var move = new MainTreePreviewNodeMoveArgs(node, GetNodes(e.Data));
                PreviewNodeMove?.Invoke(this, move);
                if (move.Result == MainTreePreviewNodeMoveResult.Move || move.Result == MainTreePreviewNodeMoveResult.Copy)
                {
                    MoveNodes?.Invoke(this, move);
                }

                e.Handled = true;
                return;
            }

            var args = new MainTreeCanDropEventArgs(e.Data, node);
            CanDropOnNode?.Invoke(this, args);
            if (args.CanDrop)
            {
                DropOnNode?.Invoke(this, new MainTreeDropEventArgs(e.Data, node));
            }

            e.Handled = true;
        }

        private void Copy()
        {
            var dataObject = new DataObject();
            if (CopyToDataObject != null)
            {
                CopyToDataObject(this, new CopyToDataObjectArgs(dataObject));
            }
            else
            {
                CopyNodesToDataObject(dataObject, SelectedNodes.ToList());
            }

            Clipboard.SetDataObject(dataObject, true);
        }

        [CanBeNull]
        private static MainTreeNode NodeAt([CanBeNull] object source)
        {
            for (var element = source as DependencyObject; element != null; element = VisualTreeHelper.GetParent(element))
            {
                if (element is TreeViewItem item)
                {
                    return item.DataContext as MainTreeNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Whether Ctrl+click adds nodes to the selection.
        /// </summary>
        public bool IsMultiselect { get; set; } = true;

        /// <summary>
        /// Whether nodes show the warning icons of their view-models; this tree's nodes have none.
        /// </summary>
        public bool ShowWarningIcons { get; set; } = true;

        /// <summary>
        /// Chooses the child nodes that the tree shows of each node, in place of the node's own children.
        /// </summary>
        [CanBeNull]
        public IChildNodesSelector ChildNodesSelector
        {
            get => _childNodesSelector;
            set
            {
                _childNodesSelector = value;
                var template = new HierarchicalDataTemplate
                    {
                        ItemsSource = value == null ? new Binding(nameof(MainTreeNode.Children)) : new Binding { Converter = new ChildNodesConverter(value) },
                    };
                template.VisualTree = new FrameworkElementFactory(typeof(TextBlock));
                template.VisualTree.SetBinding(TextBlock.TextProperty, new Binding(nameof(MainTreeNode.Name)));
                ItemTemplate = template;
            }
        }

        [CanBeNull]
        private IChildNodesSelector _childNodesSelector;

        /// <summary>
        /// Selects the first node that matches; false when none does.
        /// </summary>
        public bool SelectFirstNodeWhere([NotNull] Func<MainTreeNode, bool> predicate)
        {
            var node = AllNodes.FirstOrDefault(predicate);
            if (node == null)
            {
                return false;
            }

            SelectedNode = node;
            return true;
        }

        public void ScrollToSelectedNode()
        {
            var node = SelectedNode;
            if (node != null)
            {
                FindContainer(this, node)?.BringIntoView();
            }
        }

        [CanBeNull]
        private static TreeViewItem FindContainer([NotNull] ItemsControl parent, [NotNull] MainTreeNode node)
        {
            foreach (var item in parent.Items)
            {
                if (parent.ItemContainerGenerator.ContainerFromItem(item) is TreeViewItem container)
                {
                    if (ReferenceEquals(item, node))
                    {
                        return container;
                    }

                    var found = FindContainer(container, node);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        private sealed class ChildNodesConverter : IValueConverter
        {
            [NotNull]
            private readonly IChildNodesSelector _selector;

            public ChildNodesConverter([NotNull] IChildNodesSelector selector)
            {
                _selector = selector;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => _selector.SelectChildren(value);

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
        }
    }

    public class MainTreeDropEventArgs : EventArgs
    {
        public MainTreeDropEventArgs([NotNull] IDataObject data, [CanBeNull] MainTreeNode node)
        {
            Data = data;
            Node = node;
        }

        [NotNull]
        public IDataObject Data { get; }

        [CanBeNull]
        public MainTreeNode Node { get; }
    }

    public sealed class MainTreeCanDropEventArgs : MainTreeDropEventArgs
    {
        public MainTreeCanDropEventArgs([NotNull] IDataObject data, [CanBeNull] MainTreeNode node)
            : base(data, node)
        {
        }

        public bool CanDrop { get; set; }
    }

    public sealed class MainTreePreviewNodeMoveArgs : EventArgs
    {
        public MainTreePreviewNodeMoveArgs([CanBeNull] MainTreeNode newParent, [NotNull] IList<MainTreeNode> nodes)
        {
            NewParent = newParent;
            Nodes = nodes;
        }

        [CanBeNull]
        public MainTreeNode NewParent { get; }

        [NotNull]
        public IList<MainTreeNode> Nodes { get; }

        public MainTreePreviewNodeMoveResult Result { get; set; }
    }
}

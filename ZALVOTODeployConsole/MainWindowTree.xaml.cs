/*
 * Shows a single tree whose root nodes combine the packages, folders, target lists and system
 * items taken from their view models. These roots sit in a sorted list that follows each root
 * collection's change events. The SelectedItem dependency property and the tree's own selection
 * are kept in step in both directions, and a flag stops the two updates from echoing each other.
 * UI settings store and restore the expanded node keys and the last selected node key. Drag and
 * drop, paste and node moves are passed on to the import command or AppViewModel.MoveNodes, and
 * the user is asked first when a move crosses into or out of the private area.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.Diagnostics;
using QuabeNix.General;
using QuabeNix.MainTree;
using QuabeNix.ZALVOTODeploy.Preferences;

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// Interaction logic for MainWindowTree.xaml
    /// </summary>
    internal sealed partial class MainWindowTree : AAUserControl
    {
        /// <summary>
        /// Holds the node selected through this control; OnPropertyChanged pushes changes to the
        /// tree unless they came from the tree itself.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem),
            typeof(MainTreeNode), typeof(MainWindowTree), new FrameworkPropertyMetadata());

        /// <summary>
        /// Defaults to false.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty CanSelectionBeSharedProperty =
            DependencyProperty.Register(nameof(CanSelectionBeShared), typeof(bool), typeof(MainWindowTree),
                new FrameworkPropertyMetadata(false));

        [NotNull]
        public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register(nameof(CurrentPage),
            typeof(FrameworkElement), typeof(MainWindowTree), new FrameworkPropertyMetadata());

        /// <summary>
        /// True only while Tree_SelectionChanged copies the tree's selection into SelectedItem, so
        /// OnPropertyChanged neither writes it back to Tree.SelectedNode nor raises
        /// SelectionChanged a second time.
        /// </summary>
        private bool _freezeSelectedItem;

        /// <summary>
        /// Used as the tree's ItemsSource and holds the Node of every root view model from the four
        /// root collections.
        /// </summary>
        [NotNull]
        private readonly SortedNotifyList<MainTreeNode> _rootNodes = new SortedNotifyList<MainTreeNode>();

        /// <summary>
        /// Settings key under which the NodeKey of the selected node is stored.
        /// </summary>
        private readonly string _lastSelectedItemSetting = "LastSelectedItem";

        // ReSharper disable once StringLiteralTypo
        private readonly string _expandedItemsSetting = "Expanded Items";

        public MainWindowTree()
        {
            InitializeComponent();

            // Without an initialized protocol client the control stays empty: no roots are loaded,
            // no handlers are attached and the tree gets no ItemsSource.
            if (!Protocol.ProtocolClient.IsInitialized)
                return;

            // The tree is detached before the app view model unloads, and LoadSettings attaches it
            // again.
            AppViewModel.Current.Unloading.Subscribe(BeforeRefresh);

            // Loads a snapshot of the current roots; the Changed subscriptions below keep the list
            // in step from then on.
            _rootNodes.AddItems(PackageViewModel.RootPackages.Select(item => item.Node));
            _rootNodes.AddItems(FolderViewModel.RootFolders.Select(item => item.Node));
            _rootNodes.AddItems(TargetListViewModel.RootTargetLists.Select(item => item.Node));
            _rootNodes.AddItems(AllSystemItemsViewModel.Current.RootSystemItems.Select(item => item.Node));

            PackageViewModel.RootPackages.Changed.Published += RootItemChanged;
            FolderViewModel.RootFolders.Changed.Published += RootItemChanged;
            TargetListViewModel.RootTargetLists.Changed.Published += RootItemChanged;
            AllSystemItemsViewModel.Current.RootSystemItems.Changed.Published += RootItemChanged;

            Tree.ItemsSource = _rootNodes;
        }

        /// <summary>
        /// One generic handler serves all four root collections, since each view model type exposes
        /// its tree node through Node.
        /// </summary>
        private void RootItemChanged<TViewModel>(object sender, NotifyCollectionChangedEventArgs<TViewModel> e)
            where TViewModel : IMainTreeNodeViewModel
        {
            // Old nodes are removed before new ones are added, so a replacement within one event
            // leaves only the new node.
            if (e.HasOldItem)
                _rootNodes.RemoveItems(e.OldItems.Select(item => item.Node));

            if (!e.HasNewItem)
                return;

            // Nodes are added inside the loop, so each new node's sort order takes the nodes added
            // before it into account. For example, with a current maximum of 7, two new folders
            // get 8 and then 9.
            foreach (var node in e.NewItems.Select(item => item.Node))
            {
                // Only update the sort order of packages, folders and target lists.
                if (AppViewModel.Current.Loaded && !Tree.IsRootFreezeSort)
                    if (node is FolderViewModelNode || node is PackageViewModelNode || node is TargetListViewModelNode)
                    {
                        // Sort orders of all roots, system items included, are gathered, so a new
                        // node lands after every existing root.
                        var settings = _rootNodes.Select(item => item.DisplaySettings).ToList();

                        // There might not be any nodes when the tree is being refreshed.
                        if (settings.Any())
                        {
                            // Find the largest sort order.
                            var sortOrder = settings.Max(item => item.SortOrder);

                            // Place the item at the bottom of the list.
                            node.DisplaySettings.SortOrder = sortOrder + 1;

                            // Save the change.
                            node.DisplaySettings.Save();
                        }
                    }

                // Add the root node.
                _rootNodes.Add(node);
            }
        }

        /// <summary>
        /// Gets all nodes in the tree.
        /// </summary>
        public IEnumerable<MainTreeNode> AllNodes => Tree.AllNodes;

        public bool CanSelectionBeShared
        {
            // Reads the value through the GetValue<bool> helper instead of casting.
            get => this.GetValue<bool>(CanSelectionBeSharedProperty);
            set => SetValue(CanSelectionBeSharedProperty, value);
        }        

        /// <summary>
        /// Gets the currently selected folder, or the folder that contains the selected item.
        /// </summary>
        public FolderViewModel CurrentFolder => SelectedFolder ?? (SelectedItem?.ParentNode as FolderViewModelNode)?.ViewModel;

        /// <summary>
        /// Gets the currently selected folder, or the folder that contains the selected item.
        /// </summary>
        internal FolderId CurrentFolderId => CurrentFolder?.Id;

        /// <summary>
        /// Gets or sets the current object selected in page.
        /// </summary>
        /// <returns>
        /// The current page.
        /// </returns>
        public FrameworkElement CurrentPage
        {
            get => (FrameworkElement) GetValue(CurrentPageProperty);
            set => SetValue(CurrentPageProperty, value);
        }

        /// <summary>
        /// Gets the selected folder.
        /// </summary>
        private FolderViewModel SelectedFolder => (SelectedItem as FolderViewModelNode)?.ViewModel;

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public MainTreeNode SelectedItem
        {
            get => (MainTreeNode) GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Gets all objects selected in multi-select mode.
        /// </summary>
        [NotNull]
        public IEnumerable<MainTreeNode> SelectedItems => Tree.SelectedNodes.ToList();

        /// <summary>
        /// While ItemsSource is null, SaveSettings writes nothing.
        /// </summary>
        private void BeforeRefresh() => Tree.ItemsSource = null;

        /// <summary>
        /// A drop is accepted only when the data carries files and the target is empty space
        /// (null), a folder or a package.
        /// </summary>
        private bool CanDropOnNode(IDataObject data, MainTreeNode node) =>
            data.HasFileDrop() && (node == null || node is FolderViewModelNode || node is PackageViewModelNode);

        public void CopyNodesToDataObject([NotNull] DataObject dataObject, [NotNull] IEnumerable<MainTreeNode> selectedItems)
        {
            try
            {
                Prompt.ShowWaitPointer();

                // Materialized once so the tree copy and the package id copy both work on the same
                // list.
                var nodes = selectedItems.ToList();

                Tree.CopyNodesToDataObject(dataObject, nodes);

                PackageViewModel.CopyPackageIds(dataObject, nodes.OfType<PackageViewModelNode>().Select(item => item.ViewModel));
            }
            catch (Exception exception)
            {
                // Failures are shown to the user and not rethrown.
                Prompt.Warning(exception);
            }
        }

        private void DropOnNode([NotNull] IDataObject data, MainTreeNode node)
        {
            // Stays null when the data has no file drop, and the import command then receives
            // null.
            object files = null;

            if (data.HasFileDrop())
                files = data.GetFileDrop();

            // The target becomes the selection, and through OnPropertyChanged the tree's
            // selection, before the import command runs with this control as its target.
            SelectedItem = node;

            GeneralCommands.Import.Execute(files, this);
        }

        [CanBeNull]
        public MainTreeNode FindNode([NotNull] Predicate<MainTreeNode> predicate) => Tree.FindNode(item => item != null && predicate(item));

        [NotNull]
        public IEnumerable<MainTreeNode> GetSelectedItemsAndChildren() => Tree.GetSelectedNodesAndChildren().ToList();

        private MainTreePreviewNodeMoveResult HandleMovingToPrivateArea()
        {
            bool? rememberDecision;

            // Check if we have already decided how to handle the package when moving to the private area.
            var answer = InterfaceSettingsViewModel.Current.AlwaysMoveToPrivateFolder;

            // If we have an existing answer, return it.
            if (answer != MainTreePreviewNodeMoveResult.Undecided)
                return answer;

            // An answer does not exist. Ask the user what they want to do.
            switch (Prompt.AskRemember(DeployAppStrings.Private_Packages_Question, true,
                DeployAppStrings.Private_Packages_Title, SharedStrings.Move_Button, SharedStrings.Copy_Button,
                SharedStrings.Remember_This_Until_Restart, out rememberDecision))
            {
                // Yes maps to Move and Cancel to Cancel; any other result, such as No, maps to
                // Copy.
                case MessageBoxResult.Yes:
                    answer = MainTreePreviewNodeMoveResult.Move;
                    break;
                case MessageBoxResult.Cancel:
                    answer = MainTreePreviewNodeMoveResult.Cancel;
                    break;
                default:
                    answer = MainTreePreviewNodeMoveResult.Copy;
                    break;
            }

            // If the rememberDecision option is checked, store the result.
            if (rememberDecision == true)
                InterfaceSettingsViewModel.Current.AlwaysMoveToPrivateFolder = answer;

            return answer;
        }

        internal void LoadSettings([NotNull] UISettings settings, bool refreshing = false)
        {
            // The tree is attached again first, since AllNodes is read from the tree and would not
            // include the roots while it is detached.
            Tree.ItemsSource = _rootNodes;

            var expandedItemIds = settings.ReadStrings(_expandedItemsSetting).ToHashSet();

            // Every node not in the saved set is collapsed before the saved ones are expanded, so
            // the expansion state matches the settings exactly.
            AllNodes.Where(item => !expandedItemIds.Contains(item.NodeKey.AsString()))
                .ForEach(Tree.CollapseNode);
            AllNodes.Where(item => expandedItemIds.Contains(item.NodeKey.AsString())).ForEach(Tree.ExpandNode);

            // The dashboard is selected only on a first load with the option on; a refresh always
            // restores the last saved node.
            if (!refreshing && InterfaceSettingsViewModel.Current.ShowDashboardOnLaunch)
            {
                SelectedItem = FindNode(item => item is WelcomePageViewModelNode);
            }
            else
            {
                // A missing setting gives an empty key, and FindNode's result, possibly null,
                // becomes the selection.
                var selectedId = settings.ReadString(_lastSelectedItemSetting, string.Empty);

                SelectedItem = FindNode(item => item.NodeKey == selectedId);
            }
        }

        private void MainWindowTree_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Focus is handed to the tree unless it is already somewhere inside this control.
            if (!IsKeyboardFocusWithin)
                Tree.Focus();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == SelectedItemProperty)
            {
                if (!_freezeSelectedItem)
                {
                    // SelectionChanged is raised before the tree's selection is updated to match.
                    OnSelectionChanged();
                    Tree.SelectedNode = SelectedItem;
                }
            }
        }

        private void OnSelectionChanged([NotNull] EventArgs e) => SelectionChanged?.Invoke(this, e);

        private void OnSelectionChanged() => OnSelectionChanged(EventArgs.Empty);

        public event EventHandler SelectionChanged;

        public void PasteFromClipboard()
        {
            try
            {
                // The tree's own node paste is tried first; files are imported only when that
                // paste returns false and the clipboard data can be dropped on the selected node.
                Prompt.ShowWaitPointer();

                // Only do a normal paste if we can't do a drop onto the node.
                if (!Tree.PasteNodesFromClipboard() && CanDropOnNode(ClipboardEx.GetDataObject(), Tree.SelectedNode))
                    DropOnNode(ClipboardEx.GetDataObject(), Tree.SelectedNode);
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        public void RefreshSharingMenuItems()
        {
        }

        internal void SaveSettings([NotNull] UISettings settings)
        {
            // While the tree is detached nothing is written, and the values stored earlier stay in
            // place.
            if (Tree.ItemsSource == null)
                return;

            if (SelectedItem != null)
                settings.WriteString(_lastSelectedItemSetting, SelectedItem.NodeKey);
            else
                settings.WriteString(_lastSelectedItemSetting, string.Empty, string.Empty);

            // Expanded nodes are stored by NodeKey, the same key LoadSettings matches through
            // AsString().
            settings.WriteStrings(_expandedItemsSetting, Tree.GetExpandedNodes().Select(item => item.NodeKey));
        }

        public void SelectItems([NotNull] List<MainTreeNode> importedNodes)
        {
            // The first node becomes the primary selection and then every node, the first
            // included, is added. An empty list leaves SelectedNode null.
            Tree.DeselectAll();

            Tree.SelectedNode = importedNodes.FirstOrDefault();

            importedNodes.ForEach(item => { Tree.AddSelectedNode(item); });
        }

        private void Tree_CanDropOnNode(object sender, [NotNull] MainTreeCanDropEventArgs e)
        {
            try
            {
                e.CanDrop = CanDropOnNode(e.Data, e.Node);
            }
            catch (Exception exception)
            {
                // Errors are only logged, and e.CanDrop keeps whatever value it had.
                Log.Current.Warning(exception);
            }
        }

        private void Tree_CopyToDataObject(object sender, [NotNull] CopyToDataObjectArgs e) =>
            CopyNodesToDataObject(e.DataObject, SelectedItems);

        private void Tree_DropOnNode(object sender, [NotNull] MainTreeDropEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();

                DropOnNode(e.Data, e.Node);
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        private void Tree_MoveNodes(object sender, [NotNull] MainTreePreviewNodeMoveArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();

                // A Copy result duplicates the nodes and any other result moves them; the
                // selection changes only when the call returns nodes.
                var moved = AppViewModel.Current.MoveNodes(e.Nodes, e.NewParent, e.Result == MainTreePreviewNodeMoveResult.Copy);
                if (moved.Any())
                    SelectItems(moved);
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        private void Tree_PasteFromClipboard(object sender, EventArgs e) => PasteFromClipboard();

        private void Tree_PreviewNodeMove(object sender, [NotNull] MainTreePreviewNodeMoveArgs e)
        {
            // Only duplicatable nodes that already sit under a private folder count as private in
            // the checks below.
            var destinationIsPrivateArea = e.NewParent.HasPrivateFolderAncestor();
            var nodeSet = e.Nodes.OfType<MainWindowDuplicatableTreeNode>().Where(item => item.HasPrivateFolderAncestor()).AsList();
            var hasPrivateNodes = nodeSet.Any();

            // If we're moving items private items to the private area just allow it.
            if (destinationIsPrivateArea && hasPrivateNodes)
            {
                e.Result = MainTreePreviewNodeMoveResult.Move;
                return;
            }

            if (destinationIsPrivateArea)
            {
                // Public nodes moving into the private area use the stored or prompted move, copy
                // or cancel decision.
                e.Result = HandleMovingToPrivateArea();
                return;
            }

            // Collects, without duplicates, the private nodes that the moving private nodes refer
            // to.
            var privateReferences = nodeSet.SelectMany(item => item.GetPrivateNodeReferences()).Distinct();

            // If every private reference is part of the move we can just let the move happen.
            if (!privateReferences.Except(e.Nodes).Any())
            {
                e.Result = MainTreePreviewNodeMoveResult.Move;
                return;
            }

            // We've made it this far. Ask the user what to do because this move is going to change private folders
            // to public folders and public packages to private packages.
            e.Result = Prompt.YesNo(DeployAppStrings.Prompt_Move_Node_Has_Private_Children, MessageBoxResult.No) ==
                       MessageBoxResult.No
                ? MainTreePreviewNodeMoveResult.Cancel
                : MainTreePreviewNodeMoveResult.Move;
        }

        private void Tree_SelectionChanged(object sender, EventArgs e)
        {
            // The flag is raised before SelectedItem is set, so OnPropertyChanged does not write
            // the value back to the tree or raise SelectionChanged.
            _freezeSelectedItem = true;

            SelectedItem = Tree.SelectedNode;

            _freezeSelectedItem = false;

            // Raised once here, after the flag is cleared, for selection changes that start in the
            // tree.
            OnSelectionChanged();
        }
    }
}

/*
 * Shows a modal dialog where the user picks one or more target lists from a tree of folders and
 * lists. The tree's top level is rebuilt from root folders that hold a target list somewhere below
 * them, followed by the root target lists. This rebuild runs at construction and again whenever
 * the global target-list collection reports a change, and ChildNodesSelector supplies folder
 * children on demand. Expanded top-level nodes and the last selected node are restored on load and
 * written back to the window settings on closing.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.MainTree;
using DevExpress.Xpf.Grid;

namespace QuabeNix.ZALVOTODeploy.Targets
{
    internal sealed partial class SelectTargetListWindow
    {
        public SelectTargetListWindow(bool isLink)
        {
            InitializeComponent();

            if (isLink)
            {
                Documentation.SetHelpTopic(this, Help.HelpTopics.Selecting_Targets_LinkTarget);
            }
            else
            {
                Documentation.SetHelpTopic(this, Help.HelpTopics.Selecting_Targets_ChooseTarget);
            }

            using (var settings = this.Settings())
            {
                settings.ReadWindowSize(this);
            }

            // Keeps the top-level tree items in step with target lists added, removed or changed
            // while the dialog is open.
            TargetListViewModel.AllTargetLists.Changed.Subscribe(TargetListsChanged);

            RefreshSource();

            // The source is filled before it is bound, so the tree starts populated.
            Tree.ItemsSource = _treeItems;
            Tree.ChildNodesSelector = new ChildNodesSelector();
        }

        /// <summary>
        /// Uses the selected folder, or the parent folder of a selected target list; it is null
        /// when nothing is selected or the selected list sits at root level.
        /// </summary>
        FolderViewModel CurrentFolder => SelectedFolder ?? (SelectedItem?.ParentNode as FolderViewModelNode)?.ViewModel;

        [CanBeNull]
        FolderViewModel SelectedFolder => (SelectedItem as FolderViewModelNode)?.ViewModel;

        [CanBeNull]
        MainTreeNode SelectedItem => Tree.SelectedNode;

        [CanBeNull]
        System.Collections.Generic.IEnumerable<MainTreeNode> SelectedItems => Tree.SelectedNodes;

        [CanBeNull]
        TargetListViewModel SelectedTargetList => (SelectedItem as TargetListViewModelNode)?.ViewModel;

        /// <summary>
        /// Folders in a multi-selection are dropped. The query is deferred, so it reads the tree's
        /// selection each time it is enumerated.
        /// </summary>
        [CanBeNull]
        System.Collections.Generic.IEnumerable<TargetListViewModel> SelectedTargetLists => SelectedItems?.OfType<TargetListViewModelNode>().Select(item => item.ViewModel);

        public static System.Collections.Generic.IEnumerable<TargetListViewModel> GetTargetList(bool isLink)
        {
            var dialog = new SelectTargetListWindow(isLink);

            // Callers get null when the dialog is not confirmed.
            return dialog.ShowDialog(ProductApplication.ActiveWindow) ? dialog.SelectedTargetLists : null;
        }

        void NewTargetListCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // A new list is created in the current folder. The callback then selects its node
                // if a view model exists for the returned id.
                TargetListWindow.Open(new TargetListViewModel(CurrentFolder), id =>
                {
                    var viewModel = TargetListViewModel.Get(id);
                    if (viewModel != null)
                    {
                        Tree.SelectedNode = viewModel.Node;
                    }
                });
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        void OpenCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts disabled so that an early return or a failure leaves the command off.
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                e.CanExecute = SelectedTargetList != null;
            }
            catch (Exception exception)
            {
                Diagnostics.Log.Current.Debug(exception);
                e.CanExecute = false;
            }
        }

        void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The cast relies on OpenCommand_CanExecute enabling the command only when a
                // target list node is selected.
                TargetListWindow.Open(((TargetListViewModelNode)Assertion.NotNull(SelectedItem)).ViewModel, null);
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        void RefreshSource()
        {
            // ResetWith replaces every item, so removed folders or lists disappear. Folders with
            // no target list anywhere in their subtree are left out.
            _treeItems.ResetWith(
                FolderViewModel.RootFolders.Where(item => item.SubTreeContainsTargetList).Select(item => item.Node));

            _treeItems.AddItems(TargetListViewModel.RootTargetLists.Select(item => item.Node));
        }

        void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Selecting only folders leaves Save disabled, because at least one target list must
            // be selected.
            e.CanExecute = IsLoaded && SelectedTargetLists != null && SelectedTargetLists.Any();
        }

        void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Close(true);
        }

        void TargetListsChanged(object sender, Containers.NotifyCollectionChangedEventArgs<TargetListViewModel> e)
        {
            RefreshSource();
        }

        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (var settings = this.Settings())
            {
                var selectedItem = SelectedItem;
                if (selectedItem != null)
                {
                    settings.WriteString("Last Selected Item", selectedItem.NodeKey);
                }
                else
                {
                    // Clearing the key stops a stale selection from being restored next time.
                    settings.DeleteValue("Last Selected Item");
                }

                settings.WriteStrings("Expanded Nodes", Tree.GetExpandedNodes().Select(item => item.NodeKey));
            }
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            using (var settings = this.Settings())
            {
                var selectedId = settings.ReadString("Last Selected Item", string.Empty);
                var expandedItemIds = settings.ReadStrings("Expanded Nodes").ToHashSet();

                // Only top-level items are checked, so expanded nested folders are not re-expanded
                // here.
                _treeItems.Where(item => expandedItemIds.Contains(item.NodeKey)).ForEach(Tree.ExpandNode);

                Tree.SelectFirstNodeWhere(item => item.NodeKey.Equals(selectedId));
                Tree.Focus();
            }
        }

        readonly QuabeNix.Containers.SortedNotifyList<MainTreeNode> _treeItems = new QuabeNix.Containers.SortedNotifyList<MainTreeNode>();

        sealed class ChildNodesSelector : IChildNodesSelector
        {
            public System.Collections.IEnumerable SelectChildren(object item)
            {
                // A target list node yields null, which makes it a leaf.
                return (item as FolderViewModelNode)?.ViewModel.TargetListsAndFolders;
            }
        }
    }
}

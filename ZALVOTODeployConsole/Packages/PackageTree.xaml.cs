/*
 * Hosts a tree of package folders and packages whose root list is rebuilt whenever the console
 * user filter changes, with child lists supplied on demand by a nested selector. The selector
 * builds each parent's child list once, sorts it, and caches it. HidePackage and ShowPackage edit
 * those cached lists and the root list in place, so a hidden package disappears and returns
 * without rebuilding the tree. Expanded nodes and the last selected node are saved under node keys
 * when the control becomes invisible. They are restored when it loads.
 */
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.General;
using QuabeNix.MainTree;
using QuabeNix.ZALVOTODeploy.Library;
using DevExpress.Xpf.Grid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace QuabeNix.ZALVOTODeploy.Packages;

/// <summary>
/// Interaction logic for PackageTree.xaml
/// </summary>
public partial class PackageTree
{
	/// <summary>
	/// Supplies and caches each parent's child list, and records enough about hidden packages to
	/// put them back where they were removed from.
	/// </summary>
	private sealed class NodesSelector(PackageTree tree) : IChildNodesSelector
	{
		private readonly PackageTree Tree = tree;
		/// <summary>
		/// Maps every child, hidden ones included, to the cached list built for its parent; a node
		/// with no entry is treated as a root.
		/// </summary>
		private readonly Dictionary<MainTreeNode, SortedNotifyList<MainTreeNode>> ChildNodeLookup = new(); // this is for hiding purposes
		/// <summary>
		/// Child lists built once per parent on first request and then edited in place by hiding
		/// and showing.
		/// </summary>
		private readonly Dictionary<MainTreeNode, SortedNotifyList<MainTreeNode>> ChildNodes = new();
		/// <summary>
		/// For each hidden node, the parents whose cached lists it was removed from, so ShowPackage
		/// knows where to add it back.
		/// </summary>
		private readonly Dictionary<MainTreeNode, NotifyList<MainTreeNode>> HiddenNodesParents = new();
		/// <summary>
		/// Nodes filtered out of any child list built after they were hidden.
		/// </summary>
		private readonly List<MainTreeNode> HiddenPackages = new();

		/// <summary>
		/// Returns null for items that are not MainTreeNode, otherwise the cached list for that
		/// parent.
		/// </summary>
		public IEnumerable SelectChildren(object item)
		{
			if (item is MainTreeNode node)
			{
				if (!ChildNodes.ContainsKey(node))
				{
					var nodes = new SortedNotifyList<MainTreeNode>(GetChildren(node));
					nodes.ForEach(child => ChildNodeLookup[child] = nodes);
					// Hidden children have this parent recorded before they are filtered out
					// below, so a package hidden before its parent was first expanded can still be
					// restored under it.
					nodes.Where(child => HiddenPackages.Contains(child))
						.ForEach(child =>
						{
							if (!HiddenNodesParents.ContainsKey(child))
							{
								HiddenNodesParents[child] = [];
							}
							var parents = HiddenNodesParents[child];
							if (!parents.Contains(node))
							{
								parents.Add(node);
							}
						});
					nodes.RemoveWhere(child => HiddenPackages.Contains(child));
					ChildNodes[node] = nodes;
				}
				return ChildNodes[node];
			}

			return null;
		}

		/// <summary>
		/// Folders use the items' own comparison; categories and vendors sort packages by
		/// upper-cased name, so "b2" and "A1" come out as "A1", "B2".
		/// </summary>
		private IEnumerable<MainTreeNode> GetChildren(MainTreeNode node)
		{
			if (node is FolderViewModelNode folder) // Work-around to get over bug in Packages & Folders not being sorted properly
			{
				var items = folder.ViewModel.PackagesAndFolders.ToList();
				items.Sort();
				return items;
			}
			else if (node is LibraryPackageCategoryViewModelNode category)
			{
				return category.ViewModel.Packages.OrderBy(item => item.Name.ToUpper()) // as uppercase gives a better sort for alphanumeric strings
					.Cast<IMainTreeNodeViewModel>()
					.Select(item => item.Node)
					.ToList();
			}
			else if (node is LibraryPackageVendorViewModelNode vendor)
			{
				return vendor.ViewModel.Packages.OrderBy(item => item.Name.ToUpper()) // as uppercase gives a better sort for alphanumeric strings
					.Cast<IMainTreeNodeViewModel>()
					.Select(item => item.Node)
					.ToList();
			}
			return node.Children;
		}

		public void HidePackage(PackageDetailsViewModel package)
		{
			if (package.Node is MainTreeNode node)
			{
				// Record hidden package
				HiddenPackages.Add(node);
				// Track item's parent nodes
				var parents = ChildNodes.Where(item => item.Value.Contains(node)).ToList();
				parents.ForEach(item =>
				{
					if (!HiddenNodesParents.ContainsKey(node))
					{
						HiddenNodesParents[node] = [];
					}
					var hiddenParents = HiddenNodesParents[node];
					if (!hiddenParents.Contains(item.Key))
					{
						hiddenParents.Add(item.Key);
					}
				});
				// Remove item from its parent nodes
				foreach (var item in parents)
				{
					// Removes every hidden node from each such list, not only this package.
					item.Value.RemoveWhere(child => HiddenPackages.Contains(child));
				}
				// Remove item from root nodes
				var collection = ChildNodeLookup.GetValue(package.Node);
				// No lookup entry means the node never appeared in a cached child list, so it is
				// removed from the roots instead.
				if (collection != null)
				{
					collection.Remove(package.Node);
				}
				else
				{
					Tree._rootNodes.Remove(package.Node);
				}
			}
		}

		public void ShowPackage(PackageDetailsViewModel package)
		{
			if (package.Node is MainTreeNode node)
			{
				// Remove hidden package
				HiddenPackages.Remove(node);
				// Restore hidden item to hidden parent nodes
				if (HiddenNodesParents.ContainsKey(node))
				{
					var parents = HiddenNodesParents[node];
					if (parents != null)
					{
						parents.ForEach(parent =>
						{
							var children = ChildNodes[parent];
							if (children != null && !children.Contains(node))
							{
								children.Add(node);
							}
						});
						// The entry is emptied but kept, so a later ShowPackage without a new hide
						// takes this branch and re-adds nothing.
						HiddenNodesParents[node].Clear();
					}
				}
				else // Restore hidden root node
				{
					// Library package nodes are never added back as roots.
					if (node is not LibraryPackageViewModelNode)
					{
						Tree._rootNodes.Add(node);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sorted root list bound to the tree; ResetNodes refills it and the selector adds or removes
	/// roots when packages are shown or hidden.
	/// </summary>
	[NotNull]
	private readonly SortedNotifyList<MainTreeNode> _rootNodes = [];

	public PackageTree()
	{
		// Tree is created by InitializeComponent, so it must run before ResetNodes binds nodes to
		// it.
		InitializeComponent();
		Tree.ShowWarningIcons = false;
		ResetNodes();

		Loaded += PackageTree_Loaded;
		IsVisibleChanged += PackageTree_IsVisibleChanged;
	}

	private NodesSelector ChildNodesSelector { get; set; }

	/// <summary>
	/// Any change to this value calls ResetNodes, which rebuilds the roots and drops all cached
	/// children and hidden-package records.
	/// </summary>
	[NotNull]
	public static readonly DependencyProperty IncludeConsoleUserIdProperty = DependencyProperty.Register(nameof(IncludeConsoleUserId),
		typeof(ConsoleUsersInfoId), typeof(PackageTree), new FrameworkPropertyMetadata(default(ConsoleUsersInfoId), (d, e) => ((PackageTree)d).ResetNodes()));

	public ConsoleUsersInfoId IncludeConsoleUserId
	{
		get => (ConsoleUsersInfoId)GetValue(IncludeConsoleUserIdProperty);
		set => SetValue(IncludeConsoleUserIdProperty, value);
	}

	public bool IsMultiselect
	{
		get => Tree.IsMultiselect;
		set => Tree.IsMultiselect = value;
	}

	[NotNull]
	public static readonly DependencyProperty OpenCommandProperty = DependencyProperty.Register(nameof(OpenCommand), typeof(ICommand), typeof(PackageTree),
		new FrameworkPropertyMetadata((PropertyChangedCallback)null));
	public ICommand OpenCommand
	{
		get => (ICommand)GetValue(OpenCommandProperty);
		set => SetValue(OpenCommandProperty, value);
	}

	[CanBeNull]
	public PackageDetailsViewModel GetSelectedPackage()
	{
		if (Tree.SelectedNode == null)
		{
			return null;
		}
		return NodeToPackage(Tree.SelectedNode);
	}

	[NotNull]
	public IEnumerable<PackageDetailsViewModel> GetSelectedPackages()
	{
		// Non-package nodes map to null and are dropped, so only package nodes appear in the
		// result.
		return Tree.SelectedNodes.Select(NodeToPackage).Where(item => item is not null);
	}

	public void HidePackage(PackageDetailsViewModel package)
	{
		ChildNodesSelector.HidePackage(package);
	}

	[CanBeNull]
	private PackageDetailsViewModel NodeToPackage(MainTreeNode selectedNode)
	{
		if (selectedNode is PackageViewModelNode packageNode)
		{
			// A new details wrapper is created on every call, so repeated calls return distinct
			// objects for the same node.
			return new PackageDetailsPackageViewModel(packageNode.ViewModel);
		}
		return null;
	}

	private void PackageTree_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		// State is saved only when the control becomes hidden, not when it is shown.
		if (!IsVisible)
		{
			using UISettings settings = this.Settings();
			var node = Tree.SelectedNode;
			if (node is not null)
			{
				settings.WriteString("LastSelectedItem", node.NodeKey);
			}
			else
			{
				_ = settings.DeleteValue("LastSelectedItem");
			}
			// Saves the keys of all currently expanded nodes so the next Loaded can expand them
			// again.
			_ = settings.WriteStrings("Expanded Nodes", Tree.GetExpandedNodes().Select(item => item.NodeKey));
		}
	}

	private void PackageTree_Loaded(object sender, RoutedEventArgs e)
	{
		using (UISettings settings = this.Settings())
		{
			var expandedItemIds = settings.ReadStrings("Expanded Nodes").ToHashSet();
			// Nodes whose keys were saved as expanded are expanded before the last selection is
			// restored.
			Tree.AllNodes
				.Where(item => item is not null && expandedItemIds.Contains(item.NodeKey))
				.ForEach(node =>
				{
					Tree.ExpandNode(Assertion.NotNull(node));
				});
		}
		Tree.Focus();
		ShowLastSelection();
	}

	private void ResetNodes()
	{
		// The tree is detached while the root list is cleared and refilled, then bound again once
		// it is complete.
		Tree.ItemsSource = null;
		_rootNodes.Clear();
		IEnumerable<FolderViewModelNode> nodes;
		// With no user set, every root folder is shown; otherwise only folders with no owner or
		// owned by that user.
		if (IncludeConsoleUserId.IsNull())
		{
			nodes = FolderViewModel.RootFolders.Select(item => item.Node);
		}
		else
		{
			nodes = FolderViewModel.RootFolders.Where(item => item.ConsoleUsersInfoId.IsNull() || item.ConsoleUsersInfoId == IncludeConsoleUserId).Select(item => item.Node);
		}
		_ = _rootNodes.AddItems(nodes);
		_ = _rootNodes.AddItems(PackageViewModel.RootPackages.Select(item => item.Node));
		Tree.ItemsSource = _rootNodes;
		Tree.SelectedNode = null;
		// A fresh selector discards earlier caches and hidden packages, so packages hidden before
		// a reset show again.
		ChildNodesSelector = new NodesSelector(this);
		Tree.ChildNodesSelector = ChildNodesSelector;
	}

	public void SelectNode(PackageViewModelNode node)
	{
		Tree.SelectedNode = node;
	}

	private void ShowLastSelection()
	{
		// Restores the saved selection only when nothing is selected yet.
		if (Tree.SelectedNode == null && Tree.SelectedNodes.IsEmpty())
		{
			using (UISettings settings = this.Settings())
			{
				var selectedId = settings.ReadString("LastSelectedItem", string.Empty);
				if (selectedId.IsNotEmpty())
				{
					Tree.SelectedNode = Tree.FindNode(item => item.NodeKey.Equals(selectedId));
				}
			}
			// If no key was saved or no node matches it, the first package node in the tree is
			// selected instead.
			if (Tree.SelectedNode == null)
			{
				_ = Tree.SelectFirstNodeWhere(item => item is PackageViewModelNode);
			}
		}

		// Scrolling is queued through ViewModelThreads.BeginInvoke rather than called directly.
		ViewModelThreads.BeginInvoke((Action)Tree.ScrollToSelectedNode);
	}

	public void ShowPackage(PackageDetailsViewModel package)
	{
		ChildNodesSelector.ShowPackage(package);
	}
}

public class SelectedPackagesCollection : TableGridSelectedObjects<PackageViewModel>
{
}

public class ScheduleToPackageViewModelConverter : IValueConverter
{
	public PackageViewModel Package { set; get; }

	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		return null;
	}

	/// <summary>
	/// Only source-to-target conversion is offered; a two-way binding through this converter throws
	/// when it writes back.
	/// </summary>
	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}

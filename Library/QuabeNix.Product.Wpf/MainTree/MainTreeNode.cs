namespace QuabeNix.MainTree
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using QuabeNix.Containers;

    /// <summary>
    /// A node of the main tree: a view-model shown under a name, with its child nodes.
    /// </summary>
    public abstract class MainTreeNode : INotifyPropertyChanged, IComparable<MainTreeNode>
    {
        private bool _isExpanded;
        private bool _isSelected;

        protected MainTreeNode([NotNull] object content)
        {
            Content = content;
            DisplaySettings = new MainTreeNodeDisplaySettings(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The view-model the node shows.
        /// </summary>
        [NotNull]
        public object Content { get; }

        [NotNull]
        public abstract string Name { get; }

        /// <summary>
        /// The node's key, unique in the tree and the same from one start to the next.
        /// </summary>
        [NotNull]
        public abstract string NodeKey { get; }

        [CanBeNull]
        public MainTreeNode ParentNode { get; private set; }

        [NotNull]
        public SortedNotifyList<MainTreeNode> Children { get; } = new SortedNotifyList<MainTreeNode>();

        [NotNull]
        public MainTreeNodeDisplaySettings DisplaySettings { get; }

        /// <summary>
        /// Whether the node is a private folder, one that only its owner sees.
        /// </summary>
        public virtual bool IsPrivateFolder => false;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetField(ref _isExpanded, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetField(ref _isSelected, value);
        }

        public void AddChild([NotNull] MainTreeNode node)
        {
            node.ParentNode = this;
            Children.Add(node);
        }

        public bool HasPrivateFolderAncestor()
        {
            for (var node = ParentNode; node != null; node = node.ParentNode)
            {
                if (node.IsPrivateFolder)
                {
                    return true;
                }
            }

            return false;
        }

        [NotNull]
        public IEnumerable<MainTreeNode> SelfAndDescendants() => new[] { this }.Concat(Children.SelectMany(child => child.SelfAndDescendants()));

        public int CompareTo(MainTreeNode other)
        {
            var result = DisplaySettings.SortOrder.CompareTo(other.DisplaySettings.SortOrder);
            return result != 0 ? result : string.Compare(Name, other.Name, StringComparison.CurrentCultureIgnoreCase);
        }

        public override string ToString() => Name;

        private void SetField(ref bool field, bool value, [CallerMemberName] string name = null)
        {
            if (field != value)
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// How a node is shown: its place among its siblings, kept in the current user's settings.
    /// </summary>
    public sealed class MainTreeNodeDisplaySettings
    {
        [NotNull]
        private readonly MainTreeNode _node;

        private int? _sortOrder;

        internal MainTreeNodeDisplaySettings([NotNull] MainTreeNode node)
        {
            _node = node;
        }

        public int SortOrder
        {
            get
            {
                if (_sortOrder == null)
                {
                    using (var settings = new NodeSettings())
                    {
                        _sortOrder = int.TryParse(settings.ReadString(_node.NodeKey, null), out var sortOrder) ? sortOrder : 0;
                    }
                }

                return _sortOrder.Value;
            }

            set => _sortOrder = value;
        }

        public void Save()
        {
            using (var settings = new NodeSettings())
            {
                settings.WriteString(_node.NodeKey, SortOrder.ToString(), "0");
            }
        }

        private sealed class NodeSettings : RegistrySettings
        {
            public NodeSettings()
                : base(true, Path.Combine(AppInfo.Entry.AssemblyRegistryPath, "Tree Sort Order"))
            {
            }
        }
    }

    public interface IMainTreeNodeViewModel
    {
        [NotNull]
        MainTreeNode Node { get; }
    }

    public enum MainTreePreviewNodeMoveResult
    {
        Undecided,
        Move,
        Copy,
        Cancel
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Containers;
    using QuabeNix.Protocol;
    using QuabeNix.RBAC;

    /// <summary>
    /// A named list of target computers, as the TargetListWindow edits it and the tree shows it.
    /// </summary>
    public sealed partial class TargetListViewModel
    {
        [CanBeNull]
        private string _saved;

        /// <summary>
        /// A new list; target lists are not kept in the package folders, so the folder is not used.
        /// </summary>
        public TargetListViewModel([CanBeNull] FolderViewModel folder)
            : this()
        {
            Name = string.Empty;
            _saved = State;
        }

        private TargetListViewModel([NotNull] TargetList model)
            : this()
        {
            TargetListId = model.TargetListId;
            Name = model.Name;
            Description = model.Description;
            Targets.AddComputers(model.Computers);
            _saved = State;
        }

        /// <summary>
        /// Every target list; none is in a folder, so they are also the root lists.
        /// </summary>
        [NotNull]
        public static NotifyCollection<TargetListViewModel> AllTargetLists { get; } = new NotifyCollection<TargetListViewModel>();

        [CanBeNull]
        public TargetListId TargetListId { get; private set; }

        [CanBeNull]
        public string Description { get; set; }

        [NotNull]
        public TargetsViewModel Targets { get; } = new TargetsViewModel();

        /// <summary>
        /// The computers of the list, by name.
        /// </summary>
        [NotNull]
        public IEnumerable<string> Computers => Targets.Select(item => item.Name);

        [NotNull]
        public SharedLock SharedLock { get; } = new SharedLock();

        [NotNull]
        public RBACManager RBACManager => RBACManager.Current;

        public bool IsChanged => State != _saved;

        [NotNull]
        private string State => Name + "\n" + Description + "\n" + string.Join("\n", Computers);

        [CanBeNull]
        public static TargetListViewModel Get([CanBeNull] TargetListId id) => AllTargetLists.FirstOrDefault(item => item.TargetListId == id);

        /// <summary>
        /// Reads the target lists from the database.
        /// </summary>
        public static void Refresh()
        {
            var lists = TargetList.OpenAll().Select(model => new TargetListViewModel(model)).ToList();
            RootTargetLists.ResetWith(lists);
            AllTargetLists.ResetWith(lists);
        }

        /// <summary>
        /// A copy to edit, so that the list in the tree stays as saved until the copy is.
        /// </summary>
        [NotNull]
        public TargetListViewModel Clone() => new TargetListViewModel(ToModel());

        /// <summary>
        /// Writes the list, its name, description and computers (a link's as read now), and reads the lists again.
        /// </summary>
        public void AcceptChanges()
        {
            var model = ToModel();
            model.Save();
            TargetListId = model.TargetListId;
            _saved = State;
            Refresh();
        }

        /// <summary>
        /// Adds the list's computers to targets.
        /// </summary>
        public void ImportInto([NotNull] TargetsViewModel targets)
        {
            targets.ImportComputers(Computers);
        }

        [NotNull]
        private TargetList ToModel()
        {
            var model = new TargetList { TargetListId = TargetListId, Name = Name, Description = Description };
            model.Computers.AddRange(Targets.ComputerNames);
            return model;
        }
    }

    public sealed partial class FolderViewModel
    {
        /// <summary>
        /// Target lists are not kept in the package folders.
        /// </summary>
        public bool SubTreeContainsTargetList => false;

        [NotNull]
        public IEnumerable<MainTree.MainTreeNode> TargetListsAndFolders => Enumerable.Empty<MainTree.MainTreeNode>();
    }
}

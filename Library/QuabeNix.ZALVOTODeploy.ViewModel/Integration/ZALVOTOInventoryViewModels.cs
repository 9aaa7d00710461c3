namespace QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// The installation of a sibling product that the console works with, ZALVOTO Inventory.
    /// </summary>
    public abstract class ZALVOTOSiblingInstallationViewModel
    {
        [NotNull]
        public static ZALVOTOSiblingInstallationViewModel BaseCurrent => ZALVOTOInventoryInstallationViewModel.Current;

        /// <summary>
        /// Whether the sibling is installed in a mode that the console can work with.
        /// </summary>
        public abstract bool IsCompatibleMode { get; }
    }

    /// <summary>
    /// The ZALVOTO Inventory installation as the console's commands see it.
    /// </summary>
    public sealed class ZALVOTOInventoryInstallationViewModel : ZALVOTOSiblingInstallationViewModel
    {
        [NotNull]
        public static ZALVOTOInventoryInstallationViewModel Current { get; } = new ZALVOTOInventoryInstallationViewModel();

        public bool IsInstalled => ZALVOTOInventoryInstallation.Current.IsInstalled;

        public override bool IsCompatibleMode => ZALVOTOInventoryInstallation.Current.IsCompatibleMode;

        /// <summary>
        /// The folder of Inventory's icons, its install folder.
        /// </summary>
        [CanBeNull]
        public string IconFolder => ZALVOTOInventoryInstallation.Current.InstallFolder;
    }

    /// <summary>
    /// A node of Inventory's tree of collections.
    /// </summary>
    public abstract class ZALVOTOInventoryNodeViewModel
    {
        protected ZALVOTOInventoryNodeViewModel([NotNull] string name)
        {
            Name = name;
        }

        [NotNull]
        public string Name { get; }

        [NotNull]
        public List<ZALVOTOInventoryNodeViewModel> Children { get; } = new List<ZALVOTOInventoryNodeViewModel>();
    }

    public static class ZALVOTOInventoryNodeViewModelNode
    {
        /// <summary>
        /// Reads Inventory's tree of collections in the background: its root nodes, each holding its children.
        /// </summary>
        [NotNull]
        public static Task<IEnumerable<ZALVOTOInventoryNodeViewModel>> OpenAll()
        {
            return Task.Run(() => Open(ZALVOTOInventoryDatabase.Current));
        }

        [NotNull]
        private static IEnumerable<ZALVOTOInventoryNodeViewModel> Open([NotNull] ZALVOTOInventoryDatabase database)
        {
            var nodes = database.GetCollections().ToDictionary(collection => collection.Id, collection => new ZALVOTOInventoryCollectionViewModel(database, collection));
            var roots = new List<ZALVOTOInventoryNodeViewModel>();
            foreach (var node in nodes.Values)
            {
                ZALVOTOInventoryCollectionViewModel parent;
                if (node.Model.ParentId.HasValue && nodes.TryGetValue(node.Model.ParentId.Value, out parent))
                {
                    parent.Children.Add(node);
                }
                else
                {
                    roots.Add(node);
                }
            }

            return roots;
        }
    }

    public sealed class ZALVOTOInventoryCollectionViewModel : ZALVOTOInventoryNodeViewModel
    {
        [NotNull]
        private readonly ZALVOTOInventoryDatabase _database;

        public ZALVOTOInventoryCollectionViewModel([NotNull] ZALVOTOInventoryDatabase database, [NotNull] ZALVOTOInventoryCollection model)
            : base(model.Name)
        {
            _database = database;
            Model = model;
        }

        [NotNull]
        public ZALVOTOInventoryCollection Model { get; }

        [NotNull]
        public string Type => Model.Type;

        /// <summary>
        /// The collection's computers, read from the database that the tree was read from.
        /// </summary>
        [NotNull]
        public IEnumerable<ComputerViewModel> Computers => _database.GetComputers(Model.Id).Select(computer => new ComputerViewModel(computer)).ToList();
    }

    /// <summary>
    /// A computer of Inventory in the lists to choose computers from.
    /// </summary>
    public sealed class ComputerViewModel : NotifyObject
    {
        private bool _showHostName;

        public ComputerViewModel([NotNull] ZALVOTOInventoryComputer model)
        {
            Model = model;
        }

        [NotNull]
        public ZALVOTOInventoryComputer Model { get; }

        /// <summary>
        /// The computer's name; its host name while ShowHostName tells it apart from others of the same name.
        /// </summary>
        [NotNull]
        public string Name => ShowHostName ? HostName : Model.Name;

        [NotNull]
        public string HostName => Model.HostName;

        public bool ShowHostName
        {
            get => _showHostName;
            set
            {
                if (SetField(ref _showHostName, value))
                {
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }
    }
}

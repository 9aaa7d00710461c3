namespace QuabeNix.ZALVOTODeploy
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using QuabeNix.Containers;
    using QuabeNix.Data;
    using QuabeNix.MainTree;
    using QuabeNix.RBAC;
    using QuabeNix.ZALVOTODeploy.Packages;

    public sealed class PackageViewModel : NotifyObject, IMainTreeNodeViewModel
    {
        [NotNull]
        public static readonly NotifyProperty CanDeployProperty = new NotifyProperty(nameof(CanDeploy));

        private const string PackageIdsFormat = "ZALVOTODeploy.PackageIds";

        internal PackageViewModel([NotNull] PackageId id, [NotNull] string path)
        {
            Id = id;
            Path = path;
            Node = new PackageViewModelNode(this);
        }

        /// <summary>
        /// The packages outside every folder.
        /// </summary>
        [NotNull]
        public static NotifyCollection<PackageViewModel> RootPackages { get; } = new NotifyCollection<PackageViewModel>();

        /// <summary>
        /// Every package, in and out of folders.
        /// </summary>
        [NotNull]
        public static NotifyCollection<PackageViewModel> AllPackages { get; } = new NotifyCollection<PackageViewModel>();

        [NotNull]
        public PackageId Id { get; }

        [NotNull]
        public string Path { get; private set; }

        private string _name;
        private string _description;
        private bool _isDetailsChanged;

        /// <summary>
        /// The package's name, the last part of its path; Save renames it (PackageDetailsControl).
        /// </summary>
        [NotNull]
        public string Name
        {
            get => _name ?? Path.Substring(Path.LastIndexOf('\\') + 1);
            set => _isDetailsChanged |= SetField(ref _name, value);
        }

        [NotNull]
        public string Description
        {
            get => _description ?? (_description = Package.GetDescription(Id.Value) ?? string.Empty);
            set => _isDetailsChanged |= SetField(ref _description, value);
        }

        [NotNull]
        public PackageViewModelNode Node { get; }

        MainTreeNode IMainTreeNodeViewModel.Node => Node;

        /// <summary>
        /// The package's definition, as it was read from the database and then edited; RejectChanges reads it again.
        /// </summary>
        [NotNull]
        public PackageDefinitionViewModel Definition => _definition ?? (_definition = new PackageDefinitionViewModel(Assert.NotNull(PackageDefinition.Open(Assert.NotNull(Package.Open(Id.Value)).PackageDefinitionId))) { Package = this });

        /// <summary>
        /// Whether the package can be deployed: it still exists and has a step that is enabled.
        /// </summary>
        public bool CanDeploy
        {
            get
            {
                var package = Package.Open(Id.Value);
                return package != null && (PackageDefinition.Open(package.PackageDefinitionId)?.Steps.Any(step => step.IsEnabled) ?? false);
            }
        }

        /// <summary>
        /// The package's computers in the retry queue.
        /// </summary>
        [NotNull]
        public IEnumerable<RetryQueuePackageViewModel> RetryQueuePackages => RetryQueuePackageViewModel.AllPackages.Where(item => item.PackageId == Id).ToList();

        internal void NotifyRetryQueuePackagesChanged() => NotifyPropertyChanged(nameof(RetryQueuePackages));

        [CanBeNull]
        public static PackageViewModel Get([CanBeNull] PackageId id) => AllPackages.FirstOrDefault(package => package.Id == id);

        /// <summary>
        /// Adds the packages' ids to copied data, so that a paste into the console knows which packages were copied.
        /// </summary>
        public static void CopyPackageIds([NotNull] DataObject dataObject, [NotNull] IEnumerable<PackageViewModel> packages)
        {
            dataObject.SetData(PackageIdsFormat, string.Join(",", packages.Select(package => package.Id)));
        }

        [NotNull]
        public static readonly NotifyProperty IsAutoDownloadProperty = new NotifyProperty(nameof(IsAutoDownload));

        [CanBeNull]
        private PackageDefinitionViewModel _definition;

        [CanBeNull]
        private string _savedSteps;

        /// <summary>
        /// Whether the package was downloaded from the package library as an auto-download package.
        /// </summary>
        public bool IsAutoDownload => Library.LibraryPackageLink.ReadAll().Any(link => link.PackageId == Id.Value && link.IsAutoDownload);

        internal void NotifyIsAutoDownloadChanged() => NotifyPropertyChanged(IsAutoDownloadProperty.Name);

        [NotNull]
        public QuabeNix.Protocol.SharedLock SharedLock { get; } = new QuabeNix.Protocol.SharedLock();

        /// <summary>
        /// Whether the package has no row yet; a package view-model is made from its row.
        /// </summary>
        public bool IsNew => false;

        [NotNull]
        public RBACManager RBACManager => RBACManager.Current;

        /// <summary>
        /// The definition's steps, as the package editor edits them.
        /// </summary>
        [NotNull]
        public NotifyList<PackageStepViewModel> Steps => Definition.Steps;

        /// <summary>
        /// Whether the steps differ from those last read, saved or accepted.
        /// </summary>
        public bool IsChanged => _isDetailsChanged || _definition != null && (_definition.IsOptionsChanged || GetSteps() != (_savedSteps ?? (_savedSteps = GetSavedSteps())));

        public bool CanSave => IsChanged && RBACManager.HasPermissionToModify;

        /// <summary>
        /// Writes the definition's steps, where the service reads them.
        /// </summary>
        public void Save()
        {
            if (Name.Trim().IsEmpty())
            {
                throw new System.InvalidOperationException(DeployAppStrings.Error_Package_Name_Required);
            }

            Definition.Save();
            if (_isDetailsChanged)
            {
                Package.SetDescription(Id.Value, Description);
                Path = Path.Substring(0, Path.LastIndexOf('\\') + 1) + Name.Trim();
                Package.Move(Id.Value, Path);
                Package.Saved.Publish();
                _name = null;
                _isDetailsChanged = false;
                NotifyPropertyChanged(nameof(Path));
            }

            AcceptChanges();
        }

        /// <summary>
        /// Takes the steps as they are now as the unchanged ones.
        /// </summary>
        public void AcceptChanges()
        {
            _savedSteps = GetSteps();
        }

        /// <summary>
        /// Drops the edits: the definition is read again from the database.
        /// </summary>
        public void RejectChanges()
        {
            _definition = null;
            _savedSteps = null;
            _name = null;
            _description = null;
            _isDetailsChanged = false;
            NotifyAllPropertiesChanged();
        }

        [NotNull]
        private string GetSteps() => string.Join("\n", Definition.Steps.Select(step => step.Model.ToTransfer().ToJson()));

        [NotNull]
        private string GetSavedSteps() => string.Join("\n", Assert.NotNull(PackageDefinition.Open(Assert.NotNull(Package.Open(Id.Value)).PackageDefinitionId)).Steps.Select(step => step.ToTransfer().ToJson()));

        /// <summary>
        /// The package as the package choosers and the schedule prompts show it.
        /// </summary>
        [NotNull]
        public PackageDetailsPackageViewModel PackageDetailsViewModel => new PackageDetailsPackageViewModel(this);

        /// <summary>
        /// A view-model of the package as it is saved now, outside the console's lists.
        /// </summary>
        public PackageViewModel([NotNull] Package model)
            : this(new PackageId(model.PackageId), model.Path)
        {
        }

        /// <summary>
        /// The saved package.
        /// </summary>
        [NotNull]
        public Package Model => Assert.NotNull(Package.Open(Id.Value));

        /// <summary>
        /// Published with the schedules that the package was attached to.
        /// </summary>
        [NotNull]
        public NotifyPublisher<IEnumerable<ScheduleViewModel>> OnAttachSchedulesFinished { get; } = new NotifyPublisher<IEnumerable<ScheduleViewModel>>();

        /// <summary>
        /// The schedules the package is attached to, as the package page lists them.
        /// </summary>
        [NotNull]
        public List<ScheduleViewModel> Schedules => ScheduleViewModel.GetForPackage(this);

        internal void NotifySchedulesChanged() => NotifyPropertyChanged(nameof(Schedules));

        /// <summary>
        /// Published with the schedules that duplicating a package's schedules made, for the package page to show.
        /// </summary>
        [NotNull]
        public static NotifyPublisher<IEnumerable<ScheduleViewModel>> OnDuplicateSchedulesFinished { get; } = new NotifyPublisher<IEnumerable<ScheduleViewModel>>();

        /// <summary>
        /// The package's deployments that are queued or running, as the package page's Active tab lists them.
        /// </summary>
        [NotNull]
        public NotifyCollection<Deployments.DeploymentViewModel> ActiveDeployments => UpdatePackageDeployments(ref _activeDeployments, false);

        /// <summary>
        /// The package's finished deployments, as the package page's Finished tab lists them.
        /// </summary>
        [NotNull]
        public NotifyCollection<Deployments.DeploymentViewModel> FinishedDeployments => UpdatePackageDeployments(ref _finishedDeployments, true);

        [CanBeNull]
        private NotifyCollection<Deployments.DeploymentViewModel> _activeDeployments;

        [CanBeNull]
        private NotifyCollection<Deployments.DeploymentViewModel> _finishedDeployments;

        [NotNull]
        private NotifyCollection<Deployments.DeploymentViewModel> UpdatePackageDeployments([CanBeNull] ref NotifyCollection<Deployments.DeploymentViewModel> field, bool finished)
        {
            if (field == null)
            {
                var list = field = new NotifyCollection<Deployments.DeploymentViewModel>();
                void Update()
                {
                    var items = Deployments.DeploymentViewModel.AllDeployments.Where(item => item.PackageId == Id && item.IsFinished == finished).ToList();
                    if (!items.SequenceEqual(list))
                    {
                        list.ResetWith(items);
                    }
                }

                Deployments.DeploymentViewModel.AllDeployments.Changed.Subscribe((sender, e) => Update());
                Deployments.DeploymentViewModel.AllDeployments.BindPropertyChanged((sender, e) => Update());
                Update();
            }

            return field;
        }

        /// <summary>
        /// The package as it is exported: its name, description and the options that it sets and, one entry each, its
        /// steps as JSON.
        /// </summary>
        [NotNull]
        public TransferMap ToTransfer()
        {
            var map = new TransferMap("Package");
            map.Add("Name", Name, false);
            map.Add("Description", Description, true);
            map.Add("Timeout", Definition.Timeout?.ToString(), true);
            map.Add("CopyMode", Definition.CopyMode == AppliedCopyMode.UseField ? null : Definition.CopyMode.ToString(), true);
            map.Add("RunAs", Definition.RunAs?.ToString(), true);
            if (!Definition.OfflineStatus.IsInherited)
            {
                map.Add("OfflineUsePing", Definition.OfflineStatus.UsePing.ToString(), false);
                map.Add("OfflineTryWol", Definition.OfflineStatus.TryWol.ToString(), false);
            }

            var number = 0;
            foreach (var step in Definition.Steps)
            {
                map.Add("Step" + ++number, step.Model.ToTransfer().ToJson(), false);
            }

            return map;
        }

        /// <summary>
        /// Takes the description and options of the package that ToTransfer wrote, for Save to write.
        /// </summary>
        internal void ReadTransfer([NotNull] TransferMap map)
        {
            var row = map.Pairs.ToDictionary(pair => pair.Key, pair => (object)pair.Value);
            Description = row.Get<string>("Description") ?? string.Empty;
            Definition.Timeout = row.Get<int?>("Timeout");
            Definition.CopyMode = row.Get<AppliedCopyMode>("CopyMode");
            Definition.RunAs = row.Get<QuabeNix.Runner.RunAsUser?>("RunAs");
            if (row.ContainsKey("OfflineUsePing"))
            {
                Definition.OfflineStatus.IsInherited = false;
                Definition.OfflineStatus.UsePing = row.Get<bool>("OfflineUsePing");
                Definition.OfflineStatus.TryWol = row.Get<bool>("OfflineTryWol");
            }
        }
    }

    /// <summary>
    /// A folder of the package tree, named by the path that its packages share.
    /// </summary>
    public sealed partial class FolderViewModel : IMainTreeNodeViewModel
    {
        internal FolderViewModel([NotNull] string path)
        {
            Id = new FolderId(path);
            Node = new FolderViewModelNode(this);
        }

        [NotNull]
        public static NotifyCollection<FolderViewModel> RootFolders { get; } = new NotifyCollection<FolderViewModel>();

        [NotNull]
        public FolderId Id { get; }

        [NotNull]
        public string Name => Id.Path.Substring(Id.Path.LastIndexOf('\\') + 1);

        [NotNull]
        public FolderViewModelNode Node { get; }

        MainTreeNode IMainTreeNodeViewModel.Node => Node;

        /// <summary>
        /// The console user whose private folder this is; the console's folders are shared, so none.
        /// </summary>
        [CanBeNull]
        public ConsoleUsersInfoId ConsoleUsersInfoId => null;

        /// <summary>
        /// The nodes of the folder's packages and subfolders.
        /// </summary>
        [NotNull]
        public IEnumerable<MainTreeNode> PackagesAndFolders => Node.Children;

        /// <summary>
        /// Every folder, at the top and in folders.
        /// </summary>
        [NotNull]
        public static NotifyCollection<FolderViewModel> AllFolders { get; } = new NotifyCollection<FolderViewModel>();

        [CanBeNull]
        public static FolderViewModel Get([CanBeNull] FolderId id) => AllFolders.FirstOrDefault(folder => folder.Id.Equals(id));

        /// <summary>
        /// The folder at the path, as Folder\Subfolder.
        /// </summary>
        [CanBeNull]
        public static FolderViewModel FindFolder([CanBeNull] string path) => path == null ? null : Get(new FolderId(path));
    }

    public sealed class FolderId
    {
        public FolderId([NotNull] string path)
        {
            Path = path;
        }

        [NotNull]
        public string Path { get; }

        public override bool Equals(object obj) => obj is FolderId other && other.Path.EqualsIgnoreCase(Path);

        public override int GetHashCode() => Path.ToUpperInvariant().GetHashCode();

        public override string ToString() => Path;
    }

    /// <summary>
    /// A named list of target computers.
    /// </summary>
    public sealed partial class TargetListViewModel : IMainTreeNodeViewModel
    {
        private TargetListViewModel()
        {
            Node = new TargetListViewModelNode(this);
        }

        [NotNull]
        public static NotifyCollection<TargetListViewModel> RootTargetLists { get; } = new NotifyCollection<TargetListViewModel>();

        [NotNull]
        public string Name { get; set; }

        [NotNull]
        public MainTreeNode Node { get; }
    }

    /// <summary>
    /// A node of the tree that can be copied, a package, folder or target list.
    /// </summary>
    public abstract class MainWindowDuplicatableTreeNode : MainTreeNode
    {
        protected MainWindowDuplicatableTreeNode([NotNull] object content)
            : base(content)
        {
        }

        /// <summary>
        /// The private nodes that this node names, such as private packages nested in it; the console has no private items.
        /// </summary>
        [NotNull]
        public IEnumerable<MainTreeNode> GetPrivateNodeReferences() => Enumerable.Empty<MainTreeNode>();
    }

    public sealed class PackageViewModelNode : MainWindowDuplicatableTreeNode, IExportable
    {
        public PackageViewModelNode([NotNull] PackageViewModel viewModel)
            : base(viewModel)
        {
            ViewModel = viewModel;
        }

        [NotNull]
        public PackageViewModel ViewModel { get; }

        public override string Name => ViewModel.Name;

        public override string NodeKey => "Package:" + ViewModel.Id;

        /// <summary>
        /// The package as the export writes it, with its id, which an import's nested package steps are pointed from.
        /// </summary>
        public TransferMap ToTransfer()
        {
            var map = ViewModel.ToTransfer();
            map.Add("Id", ViewModel.Id.ToString(), false);
            return map;
        }
    }

    public sealed class FolderViewModelNode : MainWindowDuplicatableTreeNode
    {
        public FolderViewModelNode([NotNull] FolderViewModel viewModel)
            : base(viewModel)
        {
            ViewModel = viewModel;
        }

        [NotNull]
        public FolderViewModel ViewModel { get; }

        public override string Name => ViewModel.Name;

        public override string NodeKey => "Folder:" + ViewModel.Id;
    }

    public sealed class TargetListViewModelNode : MainWindowDuplicatableTreeNode
    {
        public TargetListViewModelNode([NotNull] TargetListViewModel viewModel)
            : base(viewModel)
        {
            ViewModel = viewModel;
        }

        [NotNull]
        public TargetListViewModel ViewModel { get; }

        public override string Name => ViewModel.Name;

        public override string NodeKey => "TargetList:" + ViewModel.Name;
    }
}

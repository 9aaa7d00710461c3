namespace QuabeNix.ZALVOTODeploy.Packages
{
    /// <summary>
    /// A step's conditions as the step's Conditions panel edits them; the step's Model takes them.
    /// </summary>
    public sealed class PackageStepConditionsViewModel : NotifyObject
    {
        private OperatingSystemVersion _operatingSystemVersion;

        public PackageStepConditionsViewModel([NotNull] StepConditions model)
        {
            _operatingSystemVersion = model.OperatingSystems;
            File = new FileConditionViewModel { FileConditionMode = model.FileMode, Path = model.FilePath };
            Registry = new RegistryConditionViewModel { ConditionMode = model.RegistryMode, Key = model.RegistryKey };
            Collection = new CollectionConditionViewModel { ConditionMode = model.CollectionMode, InventoryCollectionId = model.CollectionId, InventoryCollectionName = model.CollectionName };
        }

        /// <summary>
        /// The Windows versions the step runs on.
        /// </summary>
        public OperatingSystemVersion OperatingSystemVersion
        {
            get => _operatingSystemVersion;
            set => SetField(ref _operatingSystemVersion, value);
        }

        [NotNull]
        public FileConditionViewModel File { get; }

        [NotNull]
        public RegistryConditionViewModel Registry { get; }

        [NotNull]
        public CollectionConditionViewModel Collection { get; }

        [NotNull]
        public StepConditions ToModel()
        {
            return new StepConditions
                {
                    OperatingSystems = OperatingSystemVersion,
                    FileMode = File.FileConditionMode,
                    FilePath = File.Path,
                    RegistryMode = Registry.ConditionMode,
                    RegistryKey = Registry.Key,
                    CollectionMode = Collection.ConditionMode,
                    CollectionId = Collection.InventoryCollectionId,
                    CollectionName = Collection.InventoryCollectionName,
                };
        }
    }

    /// <summary>
    /// A file that must exist on the target, or must not, for the step to run.
    /// </summary>
    public sealed class FileConditionViewModel : NotifyObject
    {
        private FileConditionMode _fileConditionMode;
        private string _path;

        public FileConditionMode FileConditionMode
        {
            get => _fileConditionMode;
            set => SetField(ref _fileConditionMode, value);
        }

        /// <summary>
        /// The file's path as the target sees it.
        /// </summary>
        [CanBeNull]
        public string Path
        {
            get => _path;
            set => SetField(ref _path, value);
        }
    }

    /// <summary>
    /// A registry key that must exist on the target, or must not, for the step to run.
    /// </summary>
    public sealed class RegistryConditionViewModel : NotifyObject
    {
        private FileConditionMode _conditionMode;
        private string _key;

        public FileConditionMode ConditionMode
        {
            get => _conditionMode;
            set => SetField(ref _conditionMode, value);
        }

        [CanBeNull]
        public string Key
        {
            get => _key;
            set => SetField(ref _key, value);
        }
    }

    /// <summary>
    /// A ZALVOTO Inventory collection that the target must be in, or must not, for the step to run.
    /// </summary>
    public sealed class CollectionConditionViewModel : NotifyObject
    {
        private CollectionConditionMode _conditionMode;
        private int _inventoryCollectionId;
        private string _inventoryCollectionName;

        public CollectionConditionMode ConditionMode
        {
            get => _conditionMode;
            set => SetField(ref _conditionMode, value);
        }

        public int InventoryCollectionId
        {
            get => _inventoryCollectionId;
            set => SetField(ref _inventoryCollectionId, value);
        }

        [CanBeNull]
        public string InventoryCollectionName
        {
            get => _inventoryCollectionName;
            set => SetField(ref _inventoryCollectionName, value);
        }
    }

    /// <summary>
    /// A set of Windows versions, as a popup editor edits it; Value is null while none is chosen.
    /// </summary>
    public class OperatingSystemVersionViewModel : NotifyObject
    {
        private OperatingSystemVersion? _value;

        /// <summary>
        /// The changes of Value, as the editor subscribes to them.
        /// </summary>
        [NotNull]
        public new NotifyPublisher<ViewModelPropertyChangedEventArgs> PropertyChanged { get; } = new NotifyPublisher<ViewModelPropertyChangedEventArgs>();

        public OperatingSystemVersion? Value
        {
            get => _value;
            set
            {
                if (SetField(ref _value, value))
                {
                    PropertyChanged.Publish(new ViewModelPropertyChangedEventArgs(nameof(Value)));
                }
            }
        }
    }

    /// <summary>
    /// The versions the OS version editor's popup offers: all of them.
    /// </summary>
    public sealed class OperatingSystemVersionAllViewModel : OperatingSystemVersionViewModel
    {
    }
}

namespace QuabeNix.ZALVOTODeploy.Packages
{
    using QuabeNix.Remote.Agent;

    /// <summary>
    /// A step of a package definition as the package editor edits it; the definition's Save writes it. Each step
    /// type's view-model derives from it.
    /// </summary>
    public class PackageStepViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty TitleProperty = new NotifyProperty(nameof(Title));

        [NotNull]
        public static readonly NotifyProperty IsEnabledProperty = new NotifyProperty(nameof(IsEnabled));

        [NotNull]
        private readonly PackageStep _model;

        private string _title;
        private bool _isEnabled;

        public PackageStepViewModel([NotNull] PackageStep model)
        {
            _model = model;
            _title = model.Title;
            _isEnabled = model.IsEnabled;
            ErrorMode = model.ErrorMode;
            _isPreStep = model.IsPreStep;
            _isPostStep = model.IsPostStep;
            Conditions = new PackageStepConditionsViewModel(model.Conditions);
        }

        /// <summary>
        /// The conditions on the target under which the step runs.
        /// </summary>
        [NotNull]
        public PackageStepConditionsViewModel Conditions { get; }

        [NotNull]
        public string Title
        {
            get => _title;
            set => SetField(ref _title, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetField(ref _isEnabled, value);
        }

        public StepErrorMode ErrorMode { get; }

        /// <summary>
        /// A new step of the type with the type's own fields as they are now; a type that edits none of them copies
        /// the step as it was read.
        /// </summary>
        [NotNull]
        protected virtual PackageStep NewModel() => PackageStep.Import(_model.ToTransfer());

        [NotNull]
        public static readonly NotifyProperty IsPreStepProperty = new NotifyProperty(nameof(IsPreStep));

        [NotNull]
        public static readonly NotifyProperty IsPostStepProperty = new NotifyProperty(nameof(IsPostStep));

        private bool _isPreStep;
        private bool _isPostStep;

        public PackageStepViewModel([NotNull] PackageDefinitionViewModel definition, [NotNull] PackageStep model)
            : this(model)
        {
            Definition = definition;
        }

        /// <summary>
        /// The definition the step belongs to.
        /// </summary>
        [CanBeNull]
        public PackageDefinitionViewModel Definition { get; }

        [CanBeNull]
        public PackageViewModel Package => Definition?.Package;

        /// <summary>
        /// The step as menus show it: its number and its title.
        /// </summary>
        [NotNull]
        public string GetSequenceDisplay(bool withTitle) => withTitle ? Sequence + ". " + Title : Sequence.ToString();

        /// <summary>
        /// The step's number in its definition, from 1; 0 while it is in none.
        /// </summary>
        public int Sequence => Definition == null ? 0 : Definition.Steps.IndexOf(this) + 1;

        /// <summary>
        /// The step by its number in the definition (PackageSteps' StepNumber), as a deployment starts at it.
        /// </summary>
        [CanBeNull]
        public PackageStepId Id => Sequence == 0 ? null : new PackageStepId(Sequence);

        public bool IsPreStep
        {
            get => _isPreStep;
            set => SetField(ref _isPreStep, value);
        }

        public bool IsPostStep
        {
            get => _isPostStep;
            set => SetField(ref _isPostStep, value);
        }

        public PackageStepSectionType StepSectionType => IsPreStep ? PackageStepSectionType.Pre : IsPostStep ? PackageStepSectionType.Post : PackageStepSectionType.Main;

        /// <summary>
        /// Whether a step may go beside the step: not in an auto-download package's library steps (its Steps section),
        /// which the next version replaces.
        /// </summary>
        public bool IsAutoDownloadCompatible => Package?.IsAutoDownload != true || StepSectionType != PackageStepSectionType.Main;

        /// <summary>
        /// The step as the definition stores it: as it is now, its section and conditions included.
        /// </summary>
        [NotNull]
        public PackageStep Model
        {
            get
            {
                var model = NewModel();
                model.Title = Title;
                model.IsEnabled = IsEnabled;
                model.ErrorMode = ErrorMode;
                model.IsPreStep = IsPreStep;
                model.IsPostStep = IsPostStep;
                model.Conditions = Conditions.ToModel();
                return model;
            }
        }

        /// <summary>
        /// What the step lacks before it can be saved; null when it lacks nothing.
        /// </summary>
        [CanBeNull]
        public virtual string Error => null;

        /// <summary>
        /// The view-model of the step's type.
        /// </summary>
        [NotNull]
        public static PackageStepViewModel Create([NotNull] PackageDefinitionViewModel definition, [NotNull] PackageStep step)
        {
            switch (step)
            {
                case InstallStep install:
                    return new InstallStepViewModel(definition, install);
                case MessageStep message:
                    return new MessageStepViewModel(definition, message);
                case PowerShellStep powerShell:
                    return new PowerShellStepViewModel(definition, powerShell);
                case FileCopyStep fileCopy:
                    return new FileCopyStepViewModel(definition, fileCopy);
                case LogoffStep logoff:
                    return new LogoffStepViewModel(definition, logoff);
                case ScanStep scan:
                    return new ScanStepViewModel(definition, scan);
                case NestedPackageStep nested:
                    return new NestedPackageStepViewModel(definition, nested, PackageViewModel.Get(new PackageId(nested.NestedPackageId)));
                default:
                    return new PackageStepViewModel(definition, step);
            }
        }
    }

    /// <summary>
    /// The part of a package's steps that a step is in: an auto-download package's steps before its own, its own, or
    /// after them.
    /// </summary>
    public enum PackageStepSectionType
    {
        Main,
        Pre,
        Post,
    }
}

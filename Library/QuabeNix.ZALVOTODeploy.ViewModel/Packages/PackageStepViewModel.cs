namespace QuabeNix.ZALVOTODeploy.Packages
{
    using QuabeNix.Remote.Agent;

    /// <summary>
    /// A step of a package definition as the package editor edits it; the definition's Save writes it.
    /// </summary>
    public sealed class PackageStepViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty TitleProperty = new NotifyProperty(nameof(Title));

        [NotNull]
        public static readonly NotifyProperty IsEnabledProperty = new NotifyProperty(nameof(IsEnabled));

        [NotNull]
        public static readonly NotifyProperty InstallFileProperty = new NotifyProperty(nameof(InstallFile));

        [NotNull]
        public static readonly NotifyProperty ParametersProperty = new NotifyProperty(nameof(Parameters));

        private string _title;
        private bool _isEnabled;
        private string _installFile;
        private string _parameters;

        public PackageStepViewModel([NotNull] PackageStep model)
        {
            var install = (InstallStep)model;
            _title = model.Title;
            _isEnabled = model.IsEnabled;
            ErrorMode = model.ErrorMode;
            _installFile = install.InstallFile;
            _parameters = install.Parameters;
            SuccessCodes = install.SuccessCodes;
        }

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

        [NotNull]
        public string InstallFile
        {
            get => _installFile;
            set => SetField(ref _installFile, value);
        }

        [NotNull]
        public string Parameters
        {
            get => _parameters;
            set => SetField(ref _parameters, value);
        }

        [NotNull]
        public string SuccessCodes { get; }

        /// <summary>
        /// The step as the definition stores it.
        /// </summary>
        [NotNull]
        public PackageStep ToModel() => PackageStep.NewInstallStep(Title, IsEnabled, ErrorMode, InstallFile, Parameters, SuccessCodes);
    }
}

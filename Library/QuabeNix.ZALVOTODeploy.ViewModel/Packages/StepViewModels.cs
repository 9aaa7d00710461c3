namespace QuabeNix.ZALVOTODeploy.Packages
{
    /// <summary>
    /// An install step as the package editor edits it (InstallStepEditor).
    /// </summary>
    public sealed class InstallStepViewModel : PackageStepViewModel
    {
        [NotNull]
        public static readonly NotifyProperty InstallFileProperty = new NotifyProperty(nameof(InstallFile));

        [NotNull]
        public static readonly NotifyProperty ParametersProperty = new NotifyProperty(nameof(Parameters));

        private string _installFile;
        private string _parameters;

        public InstallStepViewModel([NotNull] PackageDefinitionViewModel definition, [NotNull] InstallStep model)
            : base(definition, model)
        {
            _installFile = model.InstallFile;
            _parameters = model.Parameters;
            SuccessCodes = model.SuccessCodes;
        }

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
        /// An install step lacks its file.
        /// </summary>
        public override string Error => InstallFile.IsEmpty() ? DeployAppStrings.Install_Step_File_Required.FormatWith(GetSequenceDisplay(true)) : null;

        protected override PackageStep NewModel() => PackageStep.NewInstallStep(Title, IsEnabled, ErrorMode, InstallFile, Parameters, SuccessCodes);
    }

    /// <summary>
    /// A message step as MessageStepEditor edits it.
    /// </summary>
    public sealed class MessageStepViewModel : PackageStepViewModel
    {
        private string _message;

        public MessageStepViewModel([NotNull] PackageDefinitionViewModel definition, [NotNull] MessageStep model)
            : base(definition, model)
        {
            _message = model.Message;
        }

        [NotNull]
        public string Message
        {
            get => _message;
            set => SetField(ref _message, value);
        }

        public override string Error => Message.IsEmpty() ? DeployAppStrings.Message_Step_Message_Required.FormatWith(GetSequenceDisplay(true)) : null;

        protected override PackageStep NewModel() => new MessageStep { Message = Message };
    }

    /// <summary>
    /// A PowerShell step as PowerShellStepEditor edits it: its script and the additional files beside it.
    /// </summary>
    public sealed class PowerShellStepViewModel : PackageStepViewModel
    {
        private string _script;
        private string _files;

        public PowerShellStepViewModel([NotNull] PackageDefinitionViewModel definition, [NotNull] PowerShellStep model)
            : base(definition, model)
        {
            _script = model.Script;
            _files = model.Files;
        }

        [NotNull]
        public string Script
        {
            get => _script;
            set => SetField(ref _script, value);
        }

        /// <summary>
        /// The additional files, one a line.
        /// </summary>
        [NotNull]
        public string Files
        {
            get => _files;
            set => SetField(ref _files, value);
        }

        /// <summary>
        /// Whether the user may not change packages, and so not the step.
        /// </summary>
        public bool IsReadOnly => !QuabeNix.RBAC.RBACManager.Current.HasPermissionToModify;

        public override string Error => Script.IsEmpty() ? DeployAppStrings.PowerShell_Step_Script_Required.FormatWith(GetSequenceDisplay(true)) : null;

        protected override PackageStep NewModel() => new PowerShellStep { Script = Script, Files = Files };
    }

    /// <summary>
    /// A file copy step as FileCopyStepEditor edits it: the files and the target's folder they go to.
    /// </summary>
    public sealed class FileCopyStepViewModel : PackageStepViewModel
    {
        private string _files;
        private string _destination;

        public FileCopyStepViewModel([NotNull] PackageDefinitionViewModel definition, [NotNull] FileCopyStep model)
            : base(definition, model)
        {
            _files = model.Files;
            _destination = model.Destination;
        }

        /// <summary>
        /// The files to copy, one a line.
        /// </summary>
        [NotNull]
        public string Files
        {
            get => _files;
            set => SetField(ref _files, value);
        }

        [NotNull]
        public string Destination
        {
            get => _destination;
            set => SetField(ref _destination, value);
        }

        public override string Error => Files.IsEmpty() || Destination.IsEmpty() ? DeployAppStrings.File_Copy_Step_Files_Required.FormatWith(GetSequenceDisplay(true)) : null;

        protected override PackageStep NewModel() => new FileCopyStep { Files = Files, Destination = Destination };
    }

    /// <summary>
    /// A logoff step, which has no fields of its own.
    /// </summary>
    public sealed class LogoffStepViewModel : PackageStepViewModel
    {
        public LogoffStepViewModel([NotNull] PackageDefinitionViewModel definition, [NotNull] LogoffStep model)
            : base(definition, model)
        {
        }
    }

    /// <summary>
    /// A ZALVOTO Inventory scan step, which has no fields of its own.
    /// </summary>
    public sealed class ScanStepViewModel : PackageStepViewModel
    {
        public ScanStepViewModel([NotNull] PackageDefinitionViewModel definition, [NotNull] ScanStep model)
            : base(definition, model)
        {
        }
    }
}

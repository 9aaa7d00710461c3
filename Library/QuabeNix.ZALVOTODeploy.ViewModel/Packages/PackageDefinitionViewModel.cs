namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System.Linq;
    using QuabeNix.Containers;
    using QuabeNix.Runner;
    using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

    /// <summary>
    /// A package's definition as the windows that deploy it read it: each option as the package sets it, or else as
    /// the preferences do (its Actual value).
    /// </summary>
    public sealed class PackageDefinitionViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty ActualRunAsProperty = new NotifyProperty(nameof(ActualRunAs));

        [NotNull]
        public static readonly NotifyProperty ActualCopyModeProperty = new NotifyProperty(nameof(ActualCopyMode));

        [NotNull]
        public static readonly NotifyProperty ActualScanAfterDeploymentProperty = new NotifyProperty(nameof(ActualScanAfterDeployment));

        [NotNull]
        public static readonly NotifyProperty ActualInventoryScanProfileProperty = new NotifyProperty(nameof(ActualInventoryScanProfile));

        [NotNull]
        private readonly PackageDefinition _model;

        public PackageDefinitionViewModel([NotNull] PackageDefinition model)
        {
            _model = model;
        }

        public CopyMode ActualCopyMode => _model.EffectiveCopyMode;

        public RunAsUser? ActualRunAs => PackageDefinition.GetRunAsLocalSystem(_model.PackageDefinitionId) == true ? RunAsUser.LocalSystem : RunAsUser.DeployUser;

        /// <summary>
        /// Whether ZALVOTO Inventory scans the computers after the deployment; packages here set no scan.
        /// </summary>
        public bool? ActualScanAfterDeployment => false;

        [CanBeNull]
        public InventoryScanProfileViewModel ActualInventoryScanProfile => null;

        /// <summary>
        /// The package's offline settings, which it inherits from the preferences.
        /// </summary>
        [NotNull]
        public OfflineStatusViewModel OfflineStatus { get; } = new OfflineStatusViewModel(new OfflineStatus());

        [NotNull]
        public OfflineStatus ActualOfflineStatus => new OfflineStatus
            {
                UsePing = DeploymentSettings.Current.OfflinePolicy.Value == DeploymentOfflinePolicy.CancelInstallation,
                TryWol = DeploymentSettings.Current.OfflinePolicy.Value == DeploymentOfflinePolicy.WakeComputers,
            };

        /// <summary>
        /// The package's retry queue settings, which it inherits from the preferences.
        /// </summary>
        [NotNull]
        public RetryQueueSettingsViewModel RetryQueueSettings { get; } = new RetryQueueSettingsViewModel(new RetryQueueSettings());

        [NotNull]
        public RetryQueueSettings ActualRetryQueueSettings => new RetryQueueSettings
            {
                IsRetryEnabled = OfflineSettings.Current.IsRetryEnabled.Value,
                RetryMaxTries = OfflineSettings.Current.RetryMaxTries.Value,
            };

        [CanBeNull]
        private NotifyList<PackageStepViewModel> _steps;

        /// <summary>
        /// The definition's steps, in their order, as the package editor edits them.
        /// </summary>
        [NotNull]
        public NotifyList<PackageStepViewModel> Steps
        {
            get
            {
                if (_steps == null)
                {
                    _steps = new NotifyList<PackageStepViewModel>();
                    _steps.AddItems(_model.Steps.Select(step => new PackageStepViewModel(step)));
                }

                return _steps;
            }
        }

        /// <summary>
        /// Writes the steps as they are now, where the service reads them.
        /// </summary>
        public void Save()
        {
            _model.Save(Steps.Select(step => step.ToModel()));
        }
    }
}

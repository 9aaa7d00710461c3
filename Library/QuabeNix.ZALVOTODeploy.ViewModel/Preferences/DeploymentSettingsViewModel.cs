namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using QuabeNix.Runner;
    using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

    /// <summary>
    /// The deployment settings, as the console shows them; their preferences page names this type.
    /// </summary>
    public sealed class DeploymentSettingsViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty ScanAfterDeploymentProperty = new NotifyProperty(nameof(ScanAfterDeployment));

        [NotNull]
        public static readonly NotifyProperty InventoryScanProfileProperty = new NotifyProperty(nameof(InventoryScanProfile));

        [NotNull]
        public static DeploymentSettingsViewModel Current { get; } = new DeploymentSettingsViewModel();

        /// <summary>
        /// Whether ZALVOTO Inventory scans the computers after a deployment; the deployment settings hold no scan.
        /// </summary>
        public bool ScanAfterDeployment => false;

        [CanBeNull]
        public InventoryScanProfileViewModel InventoryScanProfile => null;

        /// <summary>
        /// Minutes a step may run when its package sets no timeout (Deployment.DefaultTimeout).
        /// </summary>
        public int DefaultTimeout
        {
            get { return DeploymentSettings.Current.DefaultTimeout.Value; }
            set { DeploymentSettings.Current.DefaultTimeout.Value = value; NotifyPropertyChanged(nameof(DefaultTimeout)); }
        }

        /// <summary>
        /// The account steps run as when neither the deployment nor its package says (Authentication.RunAsLocalSystem).
        /// </summary>
        public RunAsUser? RunAs
        {
            get { return AuthenticationSettings.Current.RunAsLocalSystem ? RunAsUser.LocalSystem : RunAsUser.DeployUser; }
            set { AuthenticationSettings.Current.RunAsLocalSystem = value == RunAsUser.LocalSystem; NotifyPropertyChanged(nameof(RunAs)); }
        }

        public DeploymentOfflinePolicy OfflinePolicy
        {
            get { return DeploymentSettings.Current.OfflinePolicy.Value; }
            set { DeploymentSettings.Current.OfflinePolicy.Value = value; NotifyPropertyChanged(nameof(OfflinePolicy)); }
        }

        /// <summary>
        /// Whether the service deploys again to the computers found offline (Offline.RetryEnabled).
        /// </summary>
        public bool IsRetryEnabled
        {
            get { return OfflineSettings.Current.IsRetryEnabled.Value; }
            set { OfflineSettings.Current.IsRetryEnabled.Value = value; NotifyPropertyChanged(nameof(IsRetryEnabled)); }
        }

        public int RetryMaxTries
        {
            get { return OfflineSettings.Current.RetryMaxTries.Value; }
            set { OfflineSettings.Current.RetryMaxTries.Value = value; NotifyPropertyChanged(nameof(RetryMaxTries)); }
        }

        public System.TimeSpan RetryInterval
        {
            get { return OfflineSettings.Current.RetryInterval; }
            set { OfflineSettings.Current.RetryIntervalMinutes.Value = (int)value.TotalMinutes; NotifyPropertyChanged(nameof(RetryInterval)); }
        }
    }
}

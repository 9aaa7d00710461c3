namespace QuabeNix.ZALVOTODeploy.Preferences
{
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
    }
}

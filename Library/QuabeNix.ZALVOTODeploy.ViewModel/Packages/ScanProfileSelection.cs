namespace QuabeNix.ZALVOTODeploy.Packages
{
    using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

    /// <summary>
    /// A window that chooses whether its deployments scan the targets with ZALVOTO Inventory afterwards, and
    /// with which scan profile.
    /// </summary>
    public interface IScanProfileSelector
    {
        [CanBeNull]
        InventoryScanProfileViewModel InventoryScanProfile { get; set; }

        bool? ScanAfterDeployment { get; set; }
    }

    /// <summary>
    /// A window that chooses the copy mode of its deployments.
    /// </summary>
    public interface ICopyModeSelectable
    {
        AppliedCopyMode CopyMode { get; set; }

        bool HasPullCopyConflict { get; }
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    using QuabeNix.Data;

    /// <summary>
    /// Where ZALVOTO Inventory, the sibling product that keeps the network's computers in collections, is
    /// installed on this computer.
    /// </summary>
    public sealed class ZALVOTOInventorySettings
    {
        [NotNull]
        public static ZALVOTOInventorySettings Current { get; } = new ZALVOTOInventorySettings();

        /// <summary>
        /// Its install folder, environment variables allowed; empty when it is not installed.
        /// </summary>
        [NotNull]
        public StringDatabaseSetting InstallFolder { get; } = DatabaseManager.CreateStringSetting("ZALVOTOInventory.InstallFolder", string.Empty);
    }
}

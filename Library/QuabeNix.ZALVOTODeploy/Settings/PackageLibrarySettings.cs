namespace QuabeNix.ZALVOTODeploy
{
    using QuabeNix.Data;

    /// <summary>
    /// Where the console reads the package library's catalog.
    /// </summary>
    public sealed class PackageLibrarySettings
    {
        [NotNull]
        public static PackageLibrarySettings Current { get; } = new PackageLibrarySettings();

        /// <summary>
        /// The catalog's address: a URL (http, https or file) or a file path; empty for no library.
        /// </summary>
        [NotNull]
        public StringDatabaseSetting CatalogUrl { get; } = DatabaseManager.CreateStringSetting("PackageLibrary.CatalogUrl", string.Empty);
    }
}

namespace QuabeNix.ZALVOTODeploy.Library
{
    /// <summary>
    /// The package library's settings, the page of the preferences that PackageLibraryPreferencesControl shows; the
    /// package page opens the preferences at it. Its setting is PackageLibrary.CatalogUrl, which the library client
    /// reads the catalog from.
    /// </summary>
    public sealed partial class PackageLibrarySettingsViewModel : NotifyObject
    {
        [NotNull]
        public static PackageLibrarySettingsViewModel Current { get; } = new PackageLibrarySettingsViewModel();

        public string CatalogUrl
        {
            get { return PackageLibrarySettings.Current.CatalogUrl.Value; }
            set
            {
                PackageLibrarySettings.Current.CatalogUrl.Value = value;
                NotifyPropertyChanged(nameof(CatalogUrl));
            }
        }
    }
}

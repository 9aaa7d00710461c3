namespace QuabeNix.ZALVOTODeploy.Library
{
    /// <summary>
    /// The package library's settings, the page of the preferences that PackageLibraryPreferencesControl shows; the
    /// package page opens the preferences at it. Its settings are the library area's.
    /// </summary>
    public sealed partial class PackageLibrarySettingsViewModel : NotifyObject
    {
    }
}

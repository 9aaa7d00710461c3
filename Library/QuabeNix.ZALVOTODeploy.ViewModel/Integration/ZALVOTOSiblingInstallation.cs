namespace QuabeNix.Integration
{
    using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

    /// <summary>
    /// The sibling installation that the menus of the console's sibling commands bind to.
    /// </summary>
    public static class ZALVOTOSiblingInstallation
    {
        [NotNull]
        public static ZALVOTOSiblingInstallationViewModel Current => ZALVOTOSiblingInstallationViewModel.BaseCurrent;
    }
}

namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using QuabeNix.MainTree;

    /// <summary>
    /// The settings of the console's interface.
    /// </summary>
    public sealed class InterfaceSettingsViewModel
    {
        [NotNull]
        public static InterfaceSettingsViewModel Current { get; } = new InterfaceSettingsViewModel();

        /// <summary>
        /// What to do with items moved into a private folder, once the user has answered to remember it until restart.
        /// </summary>
        public MainTreePreviewNodeMoveResult AlwaysMoveToPrivateFolder { get; set; }

        public bool ShowDashboardOnLaunch { get; set; }
    }
}

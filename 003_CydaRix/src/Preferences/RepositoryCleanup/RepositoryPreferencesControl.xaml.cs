namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using QuabeNix.Controls;
    using QuabeNix.Preferences;

    /// <summary>
    /// The preferences panel of the package repository's folder.
    /// </summary>
    [PreferencesPanel(typeof(RepositorySettingsViewModel))]
    internal sealed partial class RepositoryPreferencesControl : AAUserControl
    {
        public RepositoryPreferencesControl()
        {
            InitializeComponent();
        }

        [UsedImplicitly]
        public string Title => DeployAppStrings.Repository_Header;
    }
}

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
            IsVisibleChanged += (sender, e) =>
            {
                if (IsVisible)
                {
                    RepositorySettingsViewModel.Current.RefreshTestError();
                }
            };
        }

        [UsedImplicitly]
        public string Title => DeployAppStrings.Repository_Header;

        /// <summary>
        /// The unused files selected in the list, whose folders the Exclude Folder menu offers.
        /// </summary>
        [NotNull]
        public UnusedFilesCollection SelectedUnusedFiles { get; } = new UnusedFilesCollection();

        private void Exclusions_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ExclusionWindow.Open();
        }
    }
}

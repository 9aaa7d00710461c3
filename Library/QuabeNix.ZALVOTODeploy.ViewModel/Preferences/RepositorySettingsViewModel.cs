namespace QuabeNix.ZALVOTODeploy.Preferences
{
    /// <summary>
    /// The package repository's settings, as the preferences window shows them: the folder is the Repository.Path
    /// setting that the service tests and deploys from.
    /// </summary>
    public sealed class RepositorySettingsViewModel : NotifyObject
    {
        [NotNull]
        public static RepositorySettingsViewModel Current { get; } = new RepositorySettingsViewModel();

        public string Path
        {
            get { return RepositorySettings.Current.Path.Value; }
            set
            {
                RepositorySettings.Current.Path.Value = value;
                RepositorySettings.Current.StartTesting(true);
                NotifyPropertyChanged(nameof(Path));
                NotifyPropertyChanged(nameof(ExpandedPath));
            }
        }

        [NotNull]
        public string ExpandedPath
        {
            get { return RepositorySettings.Current.ExpandedPath; }
        }

        /// <summary>
        /// The service's last test of the folder; empty when it was found.
        /// </summary>
        public string TestError
        {
            get { return RepositorySettings.Current.TestError.Value; }
        }
    }
}

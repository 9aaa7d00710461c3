namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// The performance settings, as the console shows them.
    /// </summary>
    public sealed class PerformanceSettingsViewModel : NotifyObject
    {
        private PerformanceSettingsViewModel()
        {
            DeploymentSettings.Current.DefaultCopyMode.Changed.Subscribe(() => NotifyPropertyChanged(nameof(ActualCopyMode)));
        }

        [NotNull]
        public static PerformanceSettingsViewModel Current { get; } = new PerformanceSettingsViewModel();

        /// <summary>
        /// The copy mode of the packages that set none.
        /// </summary>
        public CopyMode ActualCopyMode
        {
            get { return DeploymentSettings.Current.DefaultCopyMode.Value; }
        }
    }
}

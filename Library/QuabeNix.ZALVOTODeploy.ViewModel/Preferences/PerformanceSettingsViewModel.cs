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

        /// <summary>
        /// The share of the network a file copy to a target may take, in percent (Performance.BandwidthLimitPercent).
        /// </summary>
        public int BandwidthLimitPercent
        {
            get { return PerformanceSettings.Current.BandwidthLimitPercent.Value; }
            set { PerformanceSettings.Current.BandwidthLimitPercent.Value = value; NotifyPropertyChanged(nameof(BandwidthLimitPercent)); }
        }

        public int DefaultTimeout
        {
            get { return DeploymentSettings.Current.DefaultTimeout.Value; }
            set { DeploymentSettings.Current.DefaultTimeout.Value = value; NotifyPropertyChanged(nameof(DefaultTimeout)); }
        }
    }
}

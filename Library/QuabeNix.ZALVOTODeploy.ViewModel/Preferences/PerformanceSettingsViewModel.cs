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
        /// The copy mode of the packages that set none (Deployment.DefaultCopyMode); the setting's change notifies it.
        /// </summary>
        public CopyMode ActualCopyMode
        {
            get { return DeploymentSettings.Current.DefaultCopyMode.Value; }
            set { DeploymentSettings.Current.DefaultCopyMode.Value = value; }
        }

        /// <summary>
        /// The share of the network a file copy to a target may take, in percent (Performance.BandwidthLimitPercent).
        /// </summary>
        public int BandwidthLimitPercent
        {
            get { return PerformanceSettings.Current.BandwidthLimitPercent.Value; }
            set { PerformanceSettings.Current.BandwidthLimitPercent.Value = value; NotifyPropertyChanged(nameof(BandwidthLimitPercent)); }
        }

        /// <summary>
        /// The most computers one deployment deploys to at once (Performance.MaxComputersPerDeployment).
        /// </summary>
        public int MaxComputersPerDeployment
        {
            get { return PerformanceSettings.Current.MaxComputersPerDeployment.Value; }
            set { PerformanceSettings.Current.MaxComputersPerDeployment.Value = value; NotifyPropertyChanged(nameof(MaxComputersPerDeployment)); }
        }

        /// <summary>
        /// The most computers the service deploys to at once (Performance.MaxComputersPerServer).
        /// </summary>
        public int MaxComputersPerServer
        {
            get { return PerformanceSettings.Current.MaxComputersPerServer.Value; }
            set { PerformanceSettings.Current.MaxComputersPerServer.Value = value; NotifyPropertyChanged(nameof(MaxComputersPerServer)); }
        }

        public int DefaultTimeout
        {
            get { return DeploymentSettings.Current.DefaultTimeout.Value; }
            set { DeploymentSettings.Current.DefaultTimeout.Value = value; NotifyPropertyChanged(nameof(DefaultTimeout)); }
        }
    }
}

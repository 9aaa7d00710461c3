namespace QuabeNix.ZALVOTODeploy
{
    using QuabeNix.Data;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// What a deployment does with a computer that is offline.
    /// </summary>
    public enum DeploymentOfflinePolicy
    {
        AttemptInstallation,
        CancelInstallation,
        WakeComputers,
    }

    public sealed class DeploymentSettings
    {
        /// <summary>
        /// The name of the runner service installed on target computers.
        /// </summary>
        public const string TargetServiceName = "ZALVOTODeployRunner";

        private static readonly DeploymentSettings _current = new DeploymentSettings();

        [NotNull]
        public static DeploymentSettings Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The most output kept of a step, in bytes.
        /// </summary>
        [NotNull]
        public DatabaseSetting<int> MaxStepOutputSize { get; } = new DatabaseSetting<int>("Deployment.MaxStepOutputSize", 64 * 1024);

        [NotNull]
        public DatabaseSetting<DeploymentOfflinePolicy> OfflinePolicy { get; } = new DatabaseSetting<DeploymentOfflinePolicy>("Deployment.OfflinePolicy", DeploymentOfflinePolicy.AttemptInstallation);

        /// <summary>
        /// The offline settings that OfflinePolicy gives, the ones that packages and schedules inherit.
        /// </summary>
        [NotNull]
        public OfflineStatus OfflineStatus => new OfflineStatus
            {
                UsePing = OfflinePolicy.Value == DeploymentOfflinePolicy.CancelInstallation,
                TryWol = OfflinePolicy.Value == DeploymentOfflinePolicy.WakeComputers,
            };

        /// <summary>
        /// Minutes a step may run when its package sets no timeout.
        /// </summary>
        [NotNull]
        public DatabaseSetting<int> DefaultTimeout { get; } = new DatabaseSetting<int>("Deployment.DefaultTimeout", 60);

        [NotNull]
        public DatabaseSetting<CopyMode> DefaultCopyMode { get; } = new DatabaseSetting<CopyMode>("Deployment.DefaultCopyMode", CopyMode.Push);
    }

    public sealed class PerformanceSettings
    {
        private static readonly PerformanceSettings _current = new PerformanceSettings();

        [NotNull]
        public static PerformanceSettings Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The share of the network a file copy to a target may take, in percent.
        /// </summary>
        [NotNull]
        public DatabaseSetting<int> BandwidthLimitPercent { get; } = new DatabaseSetting<int>("Performance.BandwidthLimitPercent", 100);

        /// <summary>
        /// The most computers that one deployment deploys to at once.
        /// </summary>
        [NotNull]
        public DatabaseSetting<int> MaxComputersPerDeployment { get; } = new DatabaseSetting<int>("Performance.MaxComputersPerDeployment", 8);

        /// <summary>
        /// The most computers that the service, all its deployments together, deploys to at once.
        /// </summary>
        [NotNull]
        public DatabaseSetting<int> MaxComputersPerServer { get; } = new DatabaseSetting<int>("Performance.MaxComputersPerServer", 32);
    }

    public sealed class AuthenticationSettings
    {
        private static readonly AuthenticationSettings _current = new AuthenticationSettings();
        private readonly DatabaseSetting<bool> _runAsLocalSystem = new DatabaseSetting<bool>("Authentication.RunAsLocalSystem", false);

        [NotNull]
        public static AuthenticationSettings Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Whether steps run as the target's local system account rather than as the deployment's user,
        /// when neither the deployment nor its package says.
        /// </summary>
        public bool RunAsLocalSystem
        {
            get { return _runAsLocalSystem.Value; }
            set { _runAsLocalSystem.Value = value; }
        }
    }
}

namespace QuabeNix.License
{
    /// <summary>
    /// ZALVOTO Deploy's licence, as the console shows it.
    /// </summary>
    public sealed class ProductLicenseViewModel : AAProductLicenseViewModel
    {
        private ProductLicenseViewModel()
        {
        }

        [NotNull]
        public static ProductLicenseViewModel Current { get; } = new ProductLicenseViewModel();

        [NotNull]
        public ProductLicenseCommands Commands { get; } = new ProductLicenseCommands();

        /// <summary>
        /// The days left of a trial licence: none, as no licence here is a trial.
        /// </summary>
        public int DaysRemaining => 0;
    }

    public sealed class ProductLicenseCommands
    {
        /// <summary>
        /// Published when the licence server grants an Enterprise trial; no licence server grants one here.
        /// </summary>
        [NotNull]
        public NotifyPublisher OnGetEnterpriseTrialSuccess { get; } = new NotifyPublisher();
    }
}

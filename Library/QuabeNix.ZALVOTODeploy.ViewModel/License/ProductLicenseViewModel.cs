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
    }
}

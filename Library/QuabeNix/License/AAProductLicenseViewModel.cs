namespace QuabeNix.License
{
    /// <summary>
    /// The product's licence, as the console shows it.
    /// </summary>
    public abstract class AAProductLicenseViewModel : NotifyObject
    {
        public bool IsNotFreeMode
        {
            get { return !ProductLicense.Current.IsFreeMode; }
        }

        public bool IsEnterpriseMode
        {
            get { return ProductLicense.Current.Mode == LicenseMode.Enterprise; }
        }

        public bool IsNotEnterpriseMode
        {
            get { return !IsEnterpriseMode; }
        }

        public bool IsProMode
        {
            get { return ProductLicense.Current.IsProMode; }
        }

        /// <summary>
        /// Published when the stored licence changes.
        /// </summary>
        [NotNull]
        public NotifyPublisher LicenseChanged
        {
            get { return ProductLicense.Current.LicenseChanged; }
        }
    }
}

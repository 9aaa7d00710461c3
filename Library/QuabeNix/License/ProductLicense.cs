namespace QuabeNix.License
{
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using QuabeNix.Data;

    public enum LicenseMode
    {
        Free,
        Pro,
        Enterprise,
    }

    /// <summary>
    /// The product's licence, read from the database's "License" setting. A licence is the licensed mode's
    /// name and its signature, both base64 and joined by a dot; only QuabeNix's licence server holds the key
    /// that signs it. Without a valid licence the product runs in free mode.
    /// </summary>
    public sealed class ProductLicense
    {
        private const string PublicKey = "<RSAKeyValue><Modulus>xcJ0NLKTct4yT/I9NNKLRjSa8HNKilsojrfl/8dPSMsLCnS2FwLhmdA1Wa5d8+zGoYfsAFVv7lES0m+z5yc1kRd3cOPnhTwqhoxUZlzsI3m5MfC9DsiOTVk27ZtUCFYQD/zo3MWOUfuOxTg9Uh+4zQHFTrZ+Yarq2Z1UW1CF7jUUFUtaiJMcObAPUMPMp7flaRblmRUh31bRn7sibd0R7qomUGcnjifJ6RhMquB7MlSanLd6QVZ/OdQKPySzKIa6JpuUf9wBzfoduLcLvar8/VAMXACAegXQadkGr6wqbmHHbhVOlLpr05DsJ/N0g+BK2hXADO0xcmbIVc7Uzs22BQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        private static readonly ProductLicense _current = new ProductLicense();

        [NotNull]
        public static ProductLicense Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Published when the stored licence changes.
        /// </summary>
        [NotNull]
        public NotifyPublisher LicenseChanged { get; } = new NotifyPublisher();

        public LicenseMode Mode
        {
            get { return Verify(DatabaseManager.Current == null ? null : DatabaseManager.ReadSetting("License", null)); }
        }

        public bool IsFreeMode
        {
            get { return Mode == LicenseMode.Free; }
        }

        /// <summary>
        /// Whether Pro's features are licensed: a Pro or an Enterprise licence.
        /// </summary>
        public bool IsProMode
        {
            get { return Mode != LicenseMode.Free; }
        }

        private static LicenseMode Verify([CanBeNull] string license)
        {
            try
            {
                var parts = (license ?? string.Empty).Split('.');
                if (parts.Length == 2)
                {
                    var data = Convert.FromBase64String(parts[0]);
                    using (var rsa = new RSACryptoServiceProvider())
                    {
                        rsa.FromXmlString(PublicKey);
                        LicenseMode mode;
                        if (rsa.VerifyData(data, "SHA256", Convert.FromBase64String(parts[1])) && Enum.TryParse(Encoding.UTF8.GetString(data), out mode))
                        {
                            return mode;
                        }
                    }
                }
            }
            catch (FormatException)
            {
            }

            return LicenseMode.Free;
        }

        /// <summary>
        /// The name of the licence a feature needs, as a link to it shows it ("Pro licence"); only the mode's name when short.
        /// </summary>
        [NotNull]
        public static string GetRequiredLicenseDisplayText(AALicenseMode licenseMode, bool isShort)
        {
            if (licenseMode == AALicenseMode.None)
            {
                return string.Empty;
            }

            return isShort ? licenseMode.ToString() : licenseMode + " licence";
        }
    }

    public class ProModeRequiredException : Exception
    {
        public ProModeRequiredException([NotNull] string message)
            : base(message)
        {
        }
    }
}

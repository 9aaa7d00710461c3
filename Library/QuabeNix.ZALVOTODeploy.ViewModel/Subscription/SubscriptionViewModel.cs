namespace QuabeNix.Subscription
{
    using System;
    using System.Net;
    using System.Xml.Linq;
    using QuabeNix.Containers;
    using QuabeNix.License;
    using QuabeNix.ZALVOTODeploy;

    /// <summary>
    /// The package library subscription that the product's licence gives.
    /// </summary>
    public sealed class SubscriptionViewModel
    {
        [NotNull]
        public static SubscriptionViewModel Current { get; } = new SubscriptionViewModel();

        private SubscriptionViewModel()
        {
            IsActiveAdvanced = new WatchField<bool>(ActualLevel == SubscriptionLevel.Technician);
            ProductLicense.Current.LicenseChanged.Subscribe(() => IsActiveAdvanced.Value = ActualLevel == SubscriptionLevel.Technician);
        }

        /// <summary>
        /// Whether the licence gives the Technician level, which the library's updates need; it changes with the licence.
        /// </summary>
        [NotNull]
        public WatchField<bool> IsActiveAdvanced { get; }

        /// <summary>
        /// The level the licence gives: Free in free mode, Basic in pro mode, Technician in enterprise mode.
        /// </summary>
        public SubscriptionLevel ActualLevel
        {
            get
            {
                switch (ProductLicense.Current.Mode)
                {
                    case LicenseMode.Enterprise:
                        return SubscriptionLevel.Technician;
                    case LicenseMode.Pro:
                        return SubscriptionLevel.Basic;
                    default:
                        return SubscriptionLevel.Free;
                }
            }
        }
    }

    /// <summary>
    /// The client of the maker's subscription service, which answers the package library's catalog.
    /// </summary>
    public sealed class SubscriptionClient
    {
        [NotNull]
        public static SubscriptionClient Current { get; } = new SubscriptionClient();

        /// <summary>
        /// The address that PackageLibrary.CatalogUrl names, as a URI (a plain file path becomes a file URI); null when
        /// the setting is empty.
        /// </summary>
        [CanBeNull]
        public Uri CatalogUri
        {
            get
            {
                var value = Environment.ExpandEnvironmentVariables(PackageLibrarySettings.Current.CatalogUrl.Value ?? string.Empty).Trim();
                return value.IsEmpty() ? null : new Uri(value, UriKind.Absolute);
            }
        }

        /// <summary>
        /// The service's element of the name (as "PackageLibrary"); the console asks the service itself, as the
        /// deploy service would for it. Throws when no address is set or the answer holds no such element.
        /// </summary>
        [NotNull]
        public XElement GetXmlEitherServiceOrConsole([NotNull] string name)
        {
            var uri = CatalogUri ?? throw new InvalidOperationException(DeployAppStrings.Package_Library_Not_Configured);
            var root = XElement.Parse(Download(uri));
            var element = root.Name.LocalName == name ? root : root.Element(name);
            return element ?? throw new InvalidOperationException(DeployAppStrings.Package_Library_Bad_Answer_Format.FormatWith(uri, name));
        }

        /// <summary>
        /// The text at the address, http, https or file.
        /// </summary>
        [NotNull]
        public string Download([NotNull] Uri uri)
        {
            using (var client = new WebClient())
            {
                client.Encoding = System.Text.Encoding.UTF8;
                return client.DownloadString(uri);
            }
        }
    }
}

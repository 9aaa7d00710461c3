namespace QuabeNix.ZALVOTODeploy.Library
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using QuabeNix.Subscription;

    /// <summary>
    /// The client of the package library: the catalog that the subscription service answers, and the package files
    /// that its versions name, read from beside the catalog.
    /// </summary>
    public sealed class PackageLibraryClient
    {
        [NotNull]
        public static PackageLibraryClient Current { get; } = new PackageLibraryClient();

        /// <summary>
        /// The catalog's packages, as the last Update read them.
        /// </summary>
        [NotNull]
        public IReadOnlyList<LibraryPackage> Packages { get; private set; } = new List<LibraryPackage>();

        /// <summary>
        /// Published when Update has read a catalog.
        /// </summary>
        [NotNull]
        public NotifyPublisher Updated { get; } = new NotifyPublisher();

        /// <summary>
        /// Reads the catalog that the subscription service answered for "PackageLibrary".
        /// </summary>
        public void Update([NotNull] XElement packageLibraryElement)
        {
            Packages = LibraryPackage.Parse(packageLibraryElement);
            Updated.Publish();
        }

        /// <summary>
        /// Downloads the package file of the version, from its place relative to the catalog.
        /// </summary>
        [NotNull]
        public XElement DownloadPackageFile([NotNull] LibraryPackageVersion version)
        {
            var catalog = SubscriptionClient.Current.CatalogUri ?? throw new InvalidOperationException(DeployAppStrings.Package_Library_Not_Configured);
            return XElement.Parse(SubscriptionClient.Current.Download(new Uri(catalog, version.File)));
        }
    }
}

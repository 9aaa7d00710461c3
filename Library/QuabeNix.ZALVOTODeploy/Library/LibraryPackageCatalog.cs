namespace QuabeNix.Subscription
{
    /// <summary>
    /// The subscription levels of the package library, lowest first; a package needs its level or a higher one.
    /// </summary>
    public enum SubscriptionLevel
    {
        Free,
        Basic,
        Technician,
    }
}

namespace QuabeNix.ZALVOTODeploy.Library
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using QuabeNix.Data;
    using QuabeNix.Subscription;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// A package of the package library's catalog.
    /// </summary>
    public sealed class LibraryPackage
    {
        [NotNull]
        public LibraryPackageId Id { get; private set; }

        [NotNull]
        public string Name { get; private set; }

        [NotNull]
        public string Vendor { get; private set; }

        [NotNull]
        public string Category { get; private set; }

        [NotNull]
        public string Url { get; private set; }

        public SubscriptionLevel Level { get; private set; }

        /// <summary>
        /// The versions, oldest first.
        /// </summary>
        [NotNull]
        public List<LibraryPackageVersion> Versions { get; } = new List<LibraryPackageVersion>();

        /// <summary>
        /// The packages of a catalog element: PackageLibrary, its Package elements and their Version elements.
        /// </summary>
        [NotNull]
        public static List<LibraryPackage> Parse([NotNull] XElement catalog)
        {
            return catalog.Elements("Package").Select(element =>
                {
                    var package = new LibraryPackage
                        {
                            Id = new LibraryPackageId(int.Parse((string)element.Attribute("Id"), CultureInfo.InvariantCulture)),
                            Name = (string)element.Attribute("Name") ?? string.Empty,
                            Vendor = (string)element.Attribute("Vendor") ?? string.Empty,
                            Category = (string)element.Attribute("Category") ?? string.Empty,
                            Url = (string)element.Attribute("Url") ?? string.Empty,
                            Level = (SubscriptionLevel)Enum.Parse(typeof(SubscriptionLevel), (string)element.Attribute("Level") ?? nameof(SubscriptionLevel.Free)),
                        };
                    package.Versions.AddRange(element.Elements("Version").Select(version => new LibraryPackageVersion
                        {
                            Id = new LibraryPackageVersionId(int.Parse((string)version.Attribute("Id"), CultureInfo.InvariantCulture)),
                            LibraryPackageId = package.Id,
                            Version = (string)version.Attribute("Version") ?? string.Empty,
                            Released = (DateTime?)version.Attribute("Released"),
                            File = (string)version.Attribute("File") ?? string.Empty,
                            Description = (string)version.Attribute("Description") ?? string.Empty,
                        }).OrderBy(version => version.Released));
                    return package;
                }).ToList();
        }
    }

    /// <summary>
    /// A version of a library package: the package file that holds its steps.
    /// </summary>
    public sealed class LibraryPackageVersion
    {
        [NotNull]
        public LibraryPackageVersionId Id { get; internal set; }

        [NotNull]
        public LibraryPackageId LibraryPackageId { get; internal set; }

        [NotNull]
        public string Version { get; internal set; }

        public DateTime? Released { get; internal set; }

        /// <summary>
        /// The package file, relative to the catalog.
        /// </summary>
        [NotNull]
        public string File { get; internal set; }

        [NotNull]
        public string Description { get; internal set; }

        /// <summary>
        /// The steps of a package file: its Step elements, as PackageStep.ToTransfer writes them.
        /// </summary>
        [NotNull]
        public static List<PackageStep> ReadSteps([NotNull] XElement packageFile)
        {
            return packageFile.Elements("Step").Select(step => PackageStep.Import(TransferFormat.Xml.Parse(step))).ToList();
        }
    }

    /// <summary>
    /// The console's packages that were downloaded from the library (the LibraryPackages rows).
    /// </summary>
    public sealed class LibraryPackageLink
    {
        public int PackageId { get; private set; }

        [NotNull]
        public LibraryPackageId LibraryPackageId { get; private set; }

        [NotNull]
        public LibraryPackageVersionId LibraryPackageVersionId { get; private set; }

        /// <summary>
        /// Whether the package was downloaded as an auto-download package, which the library keeps up to date.
        /// </summary>
        public bool IsAutoDownload { get; private set; }

        [NotNull]
        public static List<LibraryPackageLink> ReadAll()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query("select * from LibraryPackages").Select(row => new LibraryPackageLink
                    {
                        PackageId = row.Get<int>("PackageId"),
                        LibraryPackageId = new LibraryPackageId(row.Get<int>("LibraryPackageId")),
                        LibraryPackageVersionId = new LibraryPackageVersionId(row.Get<int>("LibraryPackageVersionId")),
                        IsAutoDownload = row.Get<bool>("IsAutoDownload"),
                    }).ToList();
            }
        }

        /// <summary>
        /// Makes the auto-download package a standard one.
        /// </summary>
        public static void MakeStandard(int packageId)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("update LibraryPackages set IsAutoDownload = 0 where PackageId = @0", packageId);
            }
        }

        /// <summary>
        /// Records that the package holds the steps of the library version; an auto-download package stays one.
        /// </summary>
        public static void Write(int packageId, [NotNull] LibraryPackageVersion version, bool isAutoDownload = false)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("insert or replace into LibraryPackages (PackageId, LibraryPackageId, LibraryPackageVersionId, IsAutoDownload) values (@0, @1, @2, @3 or coalesce((select IsAutoDownload from LibraryPackages where PackageId = @0), 0))", packageId, version.LibraryPackageId.Value, version.Id.Value, isAutoDownload);
            }
        }
    }
}

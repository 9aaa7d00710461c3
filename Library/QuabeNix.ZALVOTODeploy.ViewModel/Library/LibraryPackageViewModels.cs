namespace QuabeNix.ZALVOTODeploy.Library
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Containers;
    using QuabeNix.Subscription;

    public sealed partial class LibraryPackageViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty LatestVersionProperty = new NotifyProperty(nameof(LatestVersion));

        internal LibraryPackageViewModel([NotNull] LibraryPackage model)
            : this(model.Name)
        {
            Model = model;
            foreach (var version in model.Versions)
            {
                Versions.Add(new LibraryPackageVersionViewModel(this, version));
            }
        }

        /// <summary>
        /// The catalog's package; null for a bare node of a package tree.
        /// </summary>
        [CanBeNull]
        public LibraryPackage Model { get; }

        [CanBeNull]
        public LibraryPackageId Id => Model?.Id;

        /// <summary>
        /// The library package's id, as the QA commands give it.
        /// </summary>
        [CanBeNull]
        public LibraryPackageId PackageId => Id;

        public SubscriptionLevel Level => Model?.Level ?? SubscriptionLevel.Free;

        [NotNull]
        public string Vendor => Model?.Vendor ?? string.Empty;

        [NotNull]
        public string Category => Model?.Category ?? string.Empty;

        [NotNull]
        public string Url => Model?.Url ?? string.Empty;

        /// <summary>
        /// The versions, oldest first, as the sidebar's versions section lists them.
        /// </summary>
        [NotNull]
        public NotifyList<LibraryPackageVersionViewModel> Versions { get; } = new NotifyList<LibraryPackageVersionViewModel>();

        [CanBeNull]
        public LibraryPackageVersionViewModel LatestVersion => Versions.LastOrDefault();

        /// <summary>
        /// The console's packages downloaded from this library package.
        /// </summary>
        [NotNull]
        public IEnumerable<PackageViewModel> DownloadedPackages => LibraryPackageLink.ReadAll().Where(link => link.LibraryPackageId == Id).Select(link => PackageViewModel.Get(new PackageId(link.PackageId))).Where(package => package != null).ToList();

        /// <summary>
        /// Whether a downloaded package holds a version older than the latest.
        /// </summary>
        public bool HasUpdate => LatestVersion != null && LibraryPackageLink.ReadAll().Any(link => link.LibraryPackageId == Id && link.LibraryPackageVersionId != LatestVersion.Id && PackageViewModel.Get(new PackageId(link.PackageId)) != null);

        /// <summary>
        /// The catalog's package of the id, as the last PackageLibraryViewModel.Update read it.
        /// </summary>
        [CanBeNull]
        public static LibraryPackageViewModel Get([CanBeNull] LibraryPackageId id) => id == null ? null : PackageLibraryViewModel.Current.Packages.FirstOrDefault(package => package.Id == id);

        /// <summary>
        /// The downloads of DownloadLibraryPackageMenu, for a library package or a list of them.
        /// </summary>
        public static class CommandHandlers
        {
            /// <summary>
            /// Downloads the packages' latest versions as auto-download packages, those within the subscription level; not in free mode.
            /// </summary>
            [NotNull]
            public static QuabeNix.Controls.RelayCommand<object> DownloadAsAutoDownload { get; } = new QuabeNix.Controls.RelayCommand<object>(
                parameter => LatestVersions(parameter).Where(version => !IsAutoDownloadLocked && version.CanImport).ToList().ForEach(version => PackageLibraryViewModel.StartImport(version, isAutoDownload: true)),
                parameter => !IsAutoDownloadLocked && CanDownload(parameter));

            /// <summary>
            /// Auto-download is locked in free mode, where DownloadLibraryPackageMenu's item offers the upgrade.
            /// </summary>
            private static bool IsAutoDownloadLocked => QuabeNix.License.ProductLicense.Current.IsFreeMode;

            /// <summary>
            /// The standard download: published for the main window's ConsoleCommands.DownloadLibraryPackage handler.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<object> OnDownloadAsStandardPackages { get; } = new NotifyPublisher<object>();

            [NotNull]
            public static QuabeNix.Controls.RelayCommand<object> DownloadAsStandardPackages { get; } = new QuabeNix.Controls.RelayCommand<object>(OnDownloadAsStandardPackages.Publish, CanDownload);

            /// <summary>
            /// Import Selected (ImportLibraryPackageMenuItem): the standard download of the selected packages.
            /// </summary>
            [NotNull]
            public static QuabeNix.Controls.RelayCommand<object> ImportMultiple => DownloadAsStandardPackages;

            private static bool CanDownload([CanBeNull] object parameter) => QuabeNix.RBAC.RBACManager.Current.HasPermissionToModify && LatestVersions(parameter).Any();

            [NotNull]
            private static List<LibraryPackageVersionViewModel> LatestVersions([CanBeNull] object parameter)
            {
                var packages = parameter as IEnumerable<LibraryPackageViewModel> ?? new[] { parameter as LibraryPackageViewModel };
                return packages.Where(package => package?.LatestVersion != null).Select(package => package.LatestVersion).ToList();
            }
        }
    }

    /// <summary>
    /// A version of a library package, as the sidebar's versions section shows it.
    /// </summary>
    public sealed class LibraryPackageVersionViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty DescriptionProperty = new NotifyProperty(nameof(Description));

        internal LibraryPackageVersionViewModel([NotNull] LibraryPackageViewModel package, [NotNull] LibraryPackageVersion model)
        {
            Package = package;
            Model = model;
        }

        [NotNull]
        public LibraryPackageViewModel Package { get; }

        [NotNull]
        public LibraryPackageVersion Model { get; }

        [NotNull]
        public LibraryPackageVersionId Id => Model.Id;

        [NotNull]
        public string Version => Model.Version;

        [NotNull]
        public string VersionNumber => Version;

        public DateTime? Released => Model.Released;

        [NotNull]
        public string Description => Model.Description;

        /// <summary>
        /// The level that downloading the version needs: its package's for the latest, Technician (the highest) for an
        /// older one (LibraryPage.ShowImportedLibraryPackages counts those as Technician's).
        /// </summary>
        public SubscriptionLevel RequiredLevel => ReferenceEquals(this, Package.LatestVersion) ? Package.Level : SubscriptionLevel.Technician;

        /// <summary>
        /// Whether the subscription allows downloading the version: the level it needs is at most the actual level.
        /// </summary>
        public bool CanImport => RequiredLevel <= SubscriptionViewModel.Current.ActualLevel;

        /// <summary>
        /// The catalog's version of the id, as the last PackageLibraryViewModel.Update read it.
        /// </summary>
        [CanBeNull]
        public static LibraryPackageVersionViewModel Get([CanBeNull] LibraryPackageVersionId id) => id == null ? null : PackageLibraryViewModel.Current.Packages.SelectMany(package => package.Versions).FirstOrDefault(version => version.Id == id);
    }
}

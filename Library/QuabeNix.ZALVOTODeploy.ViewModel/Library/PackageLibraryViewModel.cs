namespace QuabeNix.ZALVOTODeploy.Library
{
    using System;
    using System.Linq;
    using QuabeNix.Containers;
    using QuabeNix.Subscription;
    using QuabeNix.ZALVOTODeploy.Packages;

    public sealed partial class PackageLibraryViewModel
    {
        /// <summary>
        /// The catalog's packages: the Packages tab.
        /// </summary>
        [NotNull]
        public NotifyCollection<LibraryPackageViewModel> Packages { get; } = new NotifyCollection<LibraryPackageViewModel>();

        /// <summary>
        /// The packages of which a downloaded package has an older version: the Updates tab.
        /// </summary>
        [NotNull]
        public NotifyCollection<LibraryPackageViewModel> UpdatedPackages { get; } = new NotifyCollection<LibraryPackageViewModel>();

        /// <summary>
        /// The console's auto-download packages: the LibraryPackageAutoDownload list of the Updates tab.
        /// </summary>
        [NotNull]
        public NotifyCollection<PackageViewModel> AutoDownloadPackages { get; } = new NotifyCollection<PackageViewModel>();

        [NotNull]
        public static readonly NotifyProperty UpdatedPackageCountProperty = new NotifyProperty(nameof(UpdatedPackageCount));

        [NotNull]
        public static readonly NotifyProperty IconProperty = new NotifyProperty(nameof(Icon));

        public int UpdatedPackageCount => UpdatedPackages.Count;

        /// <summary>
        /// The library's icon in the menus: the download mark while downloaded packages have updates.
        /// </summary>
        [CanBeNull]
        public System.Windows.Media.ImageSource Icon => HasUpdatedPackage ? QuabeNix.Resources.StandardSVGs.Download : null;

        public bool HasUpdatedPackage => UpdatedPackages.Count > 0;

        [NotNull]
        public PackageLibraryCommands Commands { get; } = new PackageLibraryCommands();

        /// <summary>
        /// Reads the catalog through the subscription service and fills the Packages and Updates tabs.
        /// </summary>
        public void Update()
        {
            PackageLibraryClient.Current.Update(SubscriptionClient.Current.GetXmlEitherServiceOrConsole("PackageLibrary"));
            Packages.ResetWith(PackageLibraryClient.Current.Packages.Select(package => new LibraryPackageViewModel(package)));
            RefreshUpdates();
        }

        public void RefreshUpdates()
        {
            UpdatedPackages.ResetWith(Packages.Where(package => package.HasUpdate).ToList());
            AutoDownloadPackages.ResetWith(PackageViewModel.AllPackages.Where(package => package.IsAutoDownload).ToList());
            NotifyPropertyChanged(UpdatedPackageCountProperty.Name);
            NotifyPropertyChanged(IconProperty.Name);
        }

        /// <summary>
        /// Downloads the version into a new package of the console's packages, at the top of the tree; refuses a
        /// version above the subscription level.
        /// </summary>
        [NotNull]
        public static PackageViewModel StartImport([NotNull] LibraryPackageVersionViewModel version, bool isAutoDownload = false)
        {
            CheckLevel(version);
            var path = version.Package.Name;
            for (var i = 2; PackageViewModel.AllPackages.Any(package => package.Path.EqualsIgnoreCase(path)); i++)
            {
                path = "{0} ({1})".FormatWith(version.Package.Name, i);
            }

            var packageId = Package.New(path);
            return Import(version, packageId, isAutoDownload);
        }

        /// <summary>
        /// Replaces the steps of the package that was downloaded from the library with the latest version's, keeping
        /// an auto-download package's pre- and post-steps (ConsoleCommands.Redownload, and DownloadInstall: Approve).
        /// </summary>
        [NotNull]
        public PackageViewModel Redownload([NotNull] PackageViewModel package)
        {
            var link = LibraryPackageLink.ReadAll().FirstOrDefault(item => item.PackageId == package.Id.Value);
            var latest = LibraryPackageViewModel.Get(link?.LibraryPackageId)?.LatestVersion
                ?? throw new InvalidOperationException(DeployAppStrings.Package_Library_No_Update_Format.FormatWith(package.Name));
            CheckLevel(latest);
            return Import(latest, package.Id.Value);
        }

        /// <summary>
        /// Puts the steps of the library version that the auto-download package was downloaded from back in place of
        /// its customized ones (PackageDefinitionViewModel.CommandHandlers.RemoveCustomization).
        /// </summary>
        [NotNull]
        public PackageViewModel RemoveCustomization([NotNull] PackageViewModel package)
        {
            var link = LibraryPackageLink.ReadAll().FirstOrDefault(item => item.PackageId == package.Id.Value && item.IsAutoDownload);
            var version = LibraryPackageVersionViewModel.Get(link?.LibraryPackageVersionId)
                ?? throw new InvalidOperationException(DeployAppStrings.Package_Library_No_Update_Format.FormatWith(package.Name));
            var reset = Import(version, package.Id.Value);
            package.RejectChanges();
            return reset;
        }

        /// <summary>
        /// Makes the auto-download package a standard one, which the library no longer updates
        /// (PackageDefinitionViewModel.CommandHandlers.ConvertToStandard).
        /// </summary>
        public void ConvertToStandard([NotNull] PackageViewModel package)
        {
            LibraryPackageLink.MakeStandard(package.Id.Value);
            package.NotifyIsAutoDownloadChanged();
            RefreshUpdates();
        }

        public static bool CanRedownload([CanBeNull] PackageViewModel package)
        {
            return package != null && LibraryPackageLink.ReadAll().Any(link => link.PackageId == package.Id.Value && LibraryPackageViewModel.Get(link.LibraryPackageId) != null);
        }

        private static void CheckLevel([NotNull] LibraryPackageVersionViewModel version)
        {
            if (!version.CanImport)
            {
                throw new InvalidOperationException(DeployAppStrings.Package_Library_Level_Required_Format.FormatWith(version.Package.Name, version.RequiredLevel));
            }
        }

        [NotNull]
        private static PackageViewModel Import([NotNull] LibraryPackageVersionViewModel version, int packageId, bool isAutoDownload = false)
        {
            var steps = LibraryPackageVersion.ReadSteps(PackageLibraryClient.Current.DownloadPackageFile(version.Model));
            var definition = Assert.NotNull(PackageDefinition.Open(Assert.NotNull(Package.Open(packageId)).PackageDefinitionId));
            definition.Save(definition.Steps.Where(step => step.IsPreStep).Concat(steps).Concat(definition.Steps.Where(step => step.IsPostStep)).ToList());
            LibraryPackageLink.Write(packageId, version.Model, isAutoDownload);
            AppViewModel.Current.Load();
            Current.RefreshUpdates();
            return Assert.NotNull(PackageViewModel.Get(new PackageId(packageId)));
        }

        /// <summary>
        /// Reads the catalog as the library page shows it: null when read, else why not (no library set, or none
        /// reached), the tabs keeping what they held.
        /// </summary>
        [CanBeNull]
        public string TryUpdate()
        {
            try
            {
                Update();
                return null;
            }
            catch (Exception exception)
            {
                QuabeNix.Diagnostics.Log.Current.Warning(exception);
                return exception.Message;
            }
        }
    }

    /// <summary>
    /// The package library's navigation: the library page subscribes to these.
    /// </summary>
    public sealed class PackageLibraryCommands
    {
        [NotNull]
        public NotifyPublisher OnGotoPackageLibraryPage { get; } = new NotifyPublisher();

        [NotNull]
        public NotifyPublisher OnGotoPackageLibraryUpdatesPage { get; } = new NotifyPublisher();

        [NotNull]
        public NotifyPublisher<LibraryPackageViewModel> OnGotoPackageLibraryPageAndSelectPackage { get; } = new NotifyPublisher<LibraryPackageViewModel>();

        public void GotoPackageLibraryPage() => OnGotoPackageLibraryPage.Publish();

        public void GotoPackageLibraryUpdatesPage() => OnGotoPackageLibraryUpdatesPage.Publish();
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using QuabeNix.Remote.Agent;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.ZALVOTODeploy.Library;
using QuabeNix.ZALVOTODeploy.Packages;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsoleLibraryTests
    {
        [Fact]
        public void TheLibraryPageShowsTheCatalogsPackagesAndVersions()
        {
            var library = OpenLibrary();
            Assert.Equal(new[] { "7-Zip", "Notepad++", "Visual C++ Redistributable" }, library.Packages.Select(package => package.Name));
            var sevenZip = LibraryPackageViewModel.Get(new LibraryPackageId(1));
            Assert.Equal(new[] { "22.01", "23.01" }, sevenZip.Versions.Select(version => version.Version));
            Assert.Equal("23.01", sevenZip.LatestVersion.Version);
            Assert.Equal("Igor Pavlov", sevenZip.Vendor);
            Assert.Empty(library.UpdatedPackages);
        }

        [Fact]
        public void ADownloadedPackageIsWrittenWithItsSteps()
        {
            OpenLibrary();
            var package = PackageLibraryViewModel.StartImport(LibraryPackageViewModel.Get(new LibraryPackageId(2)).LatestVersion);
            Assert.Same(package, Assert.Single(PackageViewModel.RootPackages));
            Assert.Equal("Notepad++", package.Path);
            var step = (IRunnerStepRemote)Assert.Single(PackageDefinition.Open(Package.Open(package.Id.Value).PackageDefinitionId).Steps).GetRunnerStep();
            Assert.Equal("Install Notepad++ 8.6.2", step.Title);
        }

        [Fact]
        public void APackageAboveTheSubscriptionLevelOrAnOlderVersionIsRefusedInFreeMode()
        {
            OpenLibrary();
            var redistributable = LibraryPackageViewModel.Get(new LibraryPackageId(3)).LatestVersion;
            Assert.False(redistributable.CanImport);
            var error = Assert.Throws<InvalidOperationException>(() => PackageLibraryViewModel.StartImport(redistributable));
            Assert.Equal("Visual C++ Redistributable needs the Basic subscription.", error.Message);

            var sevenZip = LibraryPackageViewModel.Get(new LibraryPackageId(1));
            Assert.True(sevenZip.LatestVersion.CanImport);
            Assert.False(sevenZip.Versions.First().CanImport);
            error = Assert.Throws<InvalidOperationException>(() => PackageLibraryViewModel.StartImport(sevenZip.Versions.First()));
            Assert.Equal("7-Zip needs the Technician subscription.", error.Message);
            Assert.Empty(PackageViewModel.AllPackages);
        }

        [Fact]
        public void AnOlderDownloadedVersionShowsAsAnUpdateThatTheLibraryMenuItemCountsAndRedownloadTakesTheLatest()
        {
            var library = OpenLibrary();
            Assert.Contains(library.Node, AllSystemItemsViewModel.Current.RootSystemItems.Select(item => item.Node));
            var raised = new List<string>();
            library.PropertyChanged.Subscribe((sender, e) => raised.Add(e.PropertyName));
            var package = DownloadSevenZipBefore2301();
            Assert.Same(LibraryPackageViewModel.Get(new LibraryPackageId(1)), Assert.Single(library.UpdatedPackages));
            Assert.True(PackageLibraryViewModel.CanRedownload(package));

            // The menu item's icon and tool tip follow these.
            Assert.Contains(PackageLibraryViewModel.IconProperty.Name, raised);
            Assert.Contains(PackageLibraryViewModel.UpdatedPackageCountProperty.Name, raised);
            Assert.True(library.HasUpdatedPackage);
            Assert.Equal(1, library.UpdatedPackageCount);

            package = library.Redownload(package);
            Assert.Empty(library.UpdatedPackages);
            Assert.Equal(0, library.UpdatedPackageCount);
            var step = (InstallStep)Assert.Single(PackageDefinition.Open(Package.Open(package.Id.Value).PackageDefinitionId).Steps);
            Assert.Equal(@"C:\Packages\Library\7-Zip\23.01\7z2301-x64.msi", step.InstallFile);
            Assert.Single(PackageViewModel.AllPackages);
        }

        [Fact]
        public void TheQALibraryPackageCommandsReadTheCatalogThroughTheQAHost()
        {
            OpenLibrary();
            var qa = QuabeNix.ZALVOTODeploy.QA.QADeployConsoleApplication.Current;
            Assert.Equal("102", qa.Execute("GetLibraryPackageCommand Id=1 LatestVersionId=true"));
            Assert.Equal("\"23.01\"", qa.Execute("GetLibraryPackageVersionCommand Id=102 VersionNumber=true"));
            Assert.Equal("Error: Unknown package version: 999", qa.Execute("GetLibraryPackageVersionCommand Id=999"));
        }

        [Fact]
        public void AnAutoDownloadPackageIsResetToItsVersionAndApprovingTakesTheLatestKeepingItsPreAndPostSteps()
        {
            var library = OpenLibrary();
            var package = DownloadSevenZipBefore2301(isAutoDownload: true);
            Assert.True(package.IsAutoDownload);
            Assert.Same(package, Assert.Single(library.AutoDownloadPackages));
            package.Steps.Clear();
            package.Save();
            Assert.Empty(PackageDefinition.Open(Package.Open(package.Id.Value).PackageDefinitionId).Steps);

            var reset = PackageDefinitionViewModel.CommandHandlers.RemoveCustomization;
            Assert.True(reset.CanExecute(package));
            reset.Execute(package);
            var step = (InstallStep)Assert.Single(PackageDefinition.Open(Package.Open(package.Id.Value).PackageDefinitionId).Steps);
            Assert.Equal(@"C:\Packages\Library\7-Zip\22.01\7z2201-x64.msi", step.InstallFile);

            // Pre- and post-steps added in the package window stay around the latest version's steps.
            package = PackageViewModel.Get(package.Id);
            var pre = PackageStepViewModel.Create(package.Definition, PackageStep.NewInstallStep("Before", true, StepErrorMode.StopProcess, @"C:\pre.exe", "", "0"));
            var post = PackageStepViewModel.Create(package.Definition, PackageStep.NewInstallStep("After", true, StepErrorMode.StopProcess, @"C:\post.exe", "", "0"));
            pre.IsPreStep = true;
            post.IsPostStep = true;
            package.Steps.Add(pre);
            package.Steps.Add(post);
            package.Save();

            package = library.Redownload(package);
            var steps = PackageDefinition.Open(Package.Open(package.Id.Value).PackageDefinitionId).Steps;
            Assert.Equal(new[] { "Before", "Install 7-Zip 23.01", "After" }, steps.Select(item => item.Title));
            Assert.Equal(new[] { true, false, false }, steps.Select(item => item.IsPreStep));
            Assert.Equal(new[] { false, false, true }, steps.Select(item => item.IsPostStep));
            Assert.Equal(@"C:\Packages\Library\7-Zip\23.01\7z2301-x64.msi", ((InstallStep)steps[1]).InstallFile);
            Assert.True(package.IsAutoDownload);
            Assert.False(reset.CanExecute(PackageLibraryViewModel.StartImport(LibraryPackageViewModel.Get(new LibraryPackageId(2)).LatestVersion)));
        }

        [Fact]
        public void AnAutoDownloadPackageIsConvertedToAStandardOneWhenThePromptIsAnsweredOk()
        {
            var library = OpenLibrary();
            var package = PackageLibraryViewModel.StartImport(LibraryPackageViewModel.Get(new LibraryPackageId(1)).LatestVersion, isAutoDownload: true);
            var convert = PackageDefinitionViewModel.CommandHandlers.ConvertToStandard;
            Assert.True(convert.CanExecute(package));

            // StandardPackageConvertWindow answers the prompt: Cancel, then OK.
            bool? answer = false;
            Action<object, PackageDefinitionViewModel.CommandHandlers.PromptPackageConversionArgs> prompt = (sender, e) => e.Result = answer;
            PackageDefinitionViewModel.CommandHandlers.PromptPackageConversion.Published += prompt;
            try
            {
                convert.Execute(package);
                Assert.True(package.IsAutoDownload);
                answer = true;
                convert.Execute(package);
            }
            finally
            {
                PackageDefinitionViewModel.CommandHandlers.PromptPackageConversion.Published -= prompt;
            }

            Assert.False(package.IsAutoDownload);
            Assert.False(convert.CanExecute(package));
            Assert.False(library.Redownload(package).IsAutoDownload);
        }

        [Fact]
        public void DownloadAsAutoDownloadIsLockedInFreeMode()
        {
            OpenLibrary();
            var download = LibraryPackageViewModel.CommandHandlers.DownloadAsAutoDownload;
            var packages = new[] { LibraryPackageViewModel.Get(new LibraryPackageId(1)) };
            Assert.True(LibraryPackageViewModel.CommandHandlers.DownloadAsStandardPackages.CanExecute(packages));
            Assert.False(download.CanExecute(packages));
            download.Execute(packages);
            Assert.Empty(PackageViewModel.AllPackages);
        }

        [Fact]
        public void AForgedLicenceGivesTheUpdatesWindowNoTechnicianSubscription()
        {
            OpenLibrary();
            var subscription = QuabeNix.Subscription.SubscriptionViewModel.Current;
            var changes = 0;
            subscription.IsActiveAdvanced.Changed.Subscribe((sender, e) => changes++);
            QuabeNix.Data.DatabaseManager.WriteSetting("License", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("Enterprise")) + ".AAAA");
            QuabeNix.License.ProductLicense.Current.LicenseChanged.Publish();

            Assert.Equal(QuabeNix.Subscription.SubscriptionLevel.Free, subscription.ActualLevel);
            Assert.False(subscription.IsActiveAdvanced.Value);
            Assert.Equal(0, changes);
        }

        private static PackageLibraryViewModel OpenLibrary()
        {
            TestDatabase.Create();
            AppViewModel.Current.Load();
            PackageLibrarySettings.Current.CatalogUrl.Value = TestFolder.StandIn("PackageLibrary/Catalog.xml");
            PackageLibraryViewModel.Current.Update();
            return PackageLibraryViewModel.Current;
        }

        /// <summary>
        /// Downloads 7-Zip while 22.01 was its latest version (a catalog without 23.01), then reads the catalog again.
        /// </summary>
        private static PackageViewModel DownloadSevenZipBefore2301(bool isAutoDownload = false)
        {
            var catalog = XElement.Load(TestFolder.StandIn("PackageLibrary/Catalog.xml"));
            var older = catalog.Descendants("Version").First();
            older.ElementsAfterSelf().Remove();
            older.SetAttributeValue("File", TestFolder.StandIn("PackageLibrary/Packages/7-Zip-22.01.xml"));
            var url = PackageLibrarySettings.Current.CatalogUrl.Value;
            PackageLibrarySettings.Current.CatalogUrl.Value = Path.Combine(TestFolder.Create(), "Catalog.xml");
            catalog.Save(PackageLibrarySettings.Current.CatalogUrl.Value);
            PackageLibraryViewModel.Current.Update();
            var package = PackageLibraryViewModel.StartImport(LibraryPackageViewModel.Get(new LibraryPackageId(1)).LatestVersion, isAutoDownload);
            PackageLibrarySettings.Current.CatalogUrl.Value = url;
            PackageLibraryViewModel.Current.Update();
            return package;
        }

        [Fact]
        public void TheLibraryPageReadsTheCatalogOrSaysWhyNot()
        {
            TestDatabase.Create();
            AppViewModel.Current.Load();
            PackageLibraryViewModel.Current.Packages.ResetWith(new LibraryPackageViewModel[0]);
            Assert.Equal("No package library is set (PackageLibrary.CatalogUrl).", PackageLibraryViewModel.Current.TryUpdate());
            Assert.Empty(PackageLibraryViewModel.Current.Packages);

            // The catalog saved in the preferences is the one the page reads.
            PackageLibrarySettingsViewModel.Current.CatalogUrl = TestFolder.StandIn("PackageLibrary/Catalog.xml");
            Assert.Null(PackageLibraryViewModel.Current.TryUpdate());
            Assert.Equal(3, PackageLibraryViewModel.Current.Packages.Count);
        }
    }
}

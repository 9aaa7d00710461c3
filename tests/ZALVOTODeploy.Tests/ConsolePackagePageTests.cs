using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AppInfo = QuabeNix.AppInfo;
using QuabeNix.Data;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.ZALVOTODeploy.Packages;
using QuabeNix.ZALVOTODeploy.ViewModel.Diagnose;
using QuabeNix.Remote.Agent;
using QuabeNix.ZALVOTODeploy.Reports;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsolePackagePageTests
    {
        [Fact]
        public void ThePackagePageListsThePackagesDeploymentsAndPrintsIt()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute("insert into PackageDefinitions (PackageDefinitionId) values (8)");
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile, SuccessCodes) values (7, 1, 'Install', 'Install A', '/packages/a.msi', '0')");
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile, SuccessCodes) values (8, 1, 'Install', 'Install B', '/packages/b.msi', '0')");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (3, 'Tools\Package A', 7)");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (4, 'Package B', 8)");
            }

            AppViewModel.Current.Load();
            var package = PackageViewModel.Get(new PackageId(3));
            var other = PackageViewModel.Get(new PackageId(4));

            // The Active and Finished tabs' DeploymentLists bind to the package's deployments.
            var deployment = new DeploymentViewModel(package, new List<string> { "pc1.invalid" }, null);
            deployment.Save();
            DeploymentViewModel.Refresh();
            Assert.Equal(new[] { deployment.Id }, package.ActiveDeployments.Select(item => item.Id));
            Assert.Empty(package.FinishedDeployments);
            Assert.Empty(other.ActiveDeployments);
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("update Deployments set Status = 'Finished'");
            }

            DeploymentViewModel.Refresh();
            Assert.Empty(package.ActiveDeployments);
            Assert.Equal(new[] { deployment.Id }, package.FinishedDeployments.Select(item => item.Id));

            // Free mode: the license text names the package's first Install step.
            Assert.Equal("Install A", package.Definition.FirstInstall.Title);

            // Print: the report's data set holds the package and its steps.
            var report = new PackagesReportDataSet(new[] { package });
            Assert.Equal("Package A", report.Tables["Packages"].Rows[0]["Name"]);
            Assert.Equal("Install A", report.Tables["Steps"].Rows[0]["Title"]);
        }

        [Fact]
        public void ExportFollowedByImportGivesTheSamePackageBack()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile, Parameters, SuccessCodes) values (7, 1, 'Install', 'Install A', '/packages/a.msi', '/qn', '0,3010')");
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile, SuccessCodes, IsEnabled) values (7, 2, 'Install', 'Install B', '/packages/b.msi', '0', 0)");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (3, 'Tools\Package A', 7)");
            }

            AppViewModel.Current.Load();
            var package = PackageViewModel.Get(new PackageId(3));
            package.Description = "Archiver";
            package.Definition.CopyMode = AppliedCopyMode.LocalCopy;
            package.Definition.RunAs = QuabeNix.Runner.RunAsUser.LocalSystem;
            package.Definition.Timeout = 30;
            package.Definition.OfflineStatus.IsInherited = false;
            package.Definition.OfflineStatus.TryWol = true;
            package.Save();
            var file = Path.Combine(Path.GetTempPath(), "PackageRoundTrip.xml");
            Exporter.Export(AppInfo.Executing, new IExportable[] { package.Node }).Save(file);

            // GeneralCommands.Import of the file dropped at the top of the tree (MainWindow.Import_Executed).
            var imported = Assert.Single(AppViewModel.Current.ImportPackages(new[] { file }, null));
            File.Delete(file);
            Assert.NotEqual(package.Id, imported.Id);
            Assert.Equal("Package A", imported.Path);
            Assert.False(imported.IsChanged);
            imported.RejectChanges();
            Assert.Equal("Archiver", imported.Description);
            Assert.Equal(30, imported.Definition.Timeout);
            Assert.Equal(package.ToTransfer().ToJson(), imported.ToTransfer().ToJson());
        }
    

        [Fact]
        public void ExportAsksAboutNestedPackagesAndWritesThemForImport()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute("insert into PackageDefinitions (PackageDefinitionId) values (8)");
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile, SuccessCodes) values (8, 1, 'Install', 'Install B', '/packages/b.msi', '0')");
                database.Execute("insert into Packages (PackageId, Path, PackageDefinitionId) values (3, 'Package A', 7)");
                database.Execute("insert into Packages (PackageId, Path, PackageDefinitionId) values (4, 'Package B', 8)");
            }

            AppViewModel.Current.Load();
            var a = PackageViewModel.Get(new PackageId(3));
            var b = PackageViewModel.Get(new PackageId(4));
            a.Steps.Add(PackageStepViewModel.Create(a.Definition, new NestedPackageStep { Title = "Nested B", NestedPackageId = 4 }));
            a.Save();

            // PackagePage's export: ExportNestedPackagesDialog is shown, its list following the package set after it binds, and Export closes it.
            var export = new ExportNestedPackagesViewModel();
            var notified = new List<string>();
            ((System.ComponentModel.INotifyPropertyChanged)export).PropertyChanged += (sender, e) => notified.Add(e.PropertyName);
            export.Package = a;
            Assert.Contains(nameof(ExportNestedPackagesViewModel.NestedPackages), notified);
            Assert.True(export.IsPromptNeeded);
            Assert.Equal(new[] { b }, export.NestedPackages);
            export.Export.Execute(null);
            Assert.False(export.Canceled);
            var file = Path.Combine(Path.GetTempPath(), "NestedExport.xml");
            Exporter.Export(AppInfo.Executing, export.ExportItems).Save(file);
            var imported = AppViewModel.Current.ImportPackages(new[] { file }, null);
            Assert.Equal(new[] { "Package A (2)", "Package B (2)" }, imported.Select(package => package.Path));
            Assert.Same(imported[1], ((NestedPackageStepViewModel)imported[0].Steps.Single()).TargetPackage);

            // Without the nested packages, the import's nested step deploys the package that is here.
            export.IncludeNestedPackages = false;
            Exporter.Export(AppInfo.Executing, export.ExportItems).Save(file);
            var alone = Assert.Single(AppViewModel.Current.ImportPackages(new[] { file }, null));
            Assert.Equal("Package A (3)", alone.Path);
            Assert.Equal(b.Id, ((NestedPackageStepViewModel)alone.Steps.Single()).TargetPackage.Id);
            File.Delete(file);
        }
    

        [Fact]
        public void MigratePackagesToConnectSendsThePackagesToTheConnectServer()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile, SuccessCodes) values (7, 1, 'Install', 'Install A', '/packages/a.msi', '0')");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (3, 'Tools\Package A', 7)");
            }

            AppViewModel.Current.Load();
            var client = QuabeNix.ZALVOTODeploy.Integration.ConnectClient.Current;
            Assert.Null(client.ServerUri);
            Assert.Throws<System.InvalidOperationException>(() => client.MigratePackages(PackageViewModel.AllPackages));

            // The Connect.Server setting pointed at a copy of the stand-in (stubs/Connect), as MainWindow's handler sends every package.
            var server = Path.Combine(Path.GetTempPath(), "Connect.xml");
            File.Copy(TestFolder.StandIn("Connect/Connect.xml"), server, true);
            DatabaseManager.WriteSetting("Connect.Server", server);
            Assert.Equal(1, client.MigratePackages(PackageViewModel.AllPackages));

            var sent = Assert.Single(XDocument.Load(server).Root.Elements("Package"));
            Assert.Equal("Package A", sent.Element("Name").Value);
            File.Delete(server);
        }
    }
}

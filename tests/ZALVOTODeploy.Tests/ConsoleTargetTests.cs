using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuabeNix.Data;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.ZALVOTODeploy.Preferences;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsoleTargetTests
    {
        [Fact]
        public void ASavedTargetListIsImportedIntoADeploymentsTargets()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("insert into PackageDefinitions (PackageDefinitionId, Timeout) values (7, 5)");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (3, 'Package A', 7)");
            }

            AppViewModel.Current.Load();
            var list = new TargetListViewModel(null) { Name = "Office", Description = "The office's computers" };
            list.Targets.AddComputers(new[] { "pc1", "pc2" });
            Assert.True(list.IsChanged);
            list.Clone().AcceptChanges();
            var saved = Assert.Single(TargetListViewModel.RootTargetLists);
            Assert.Equal("The office's computers", saved.Description);
            Assert.False(saved.IsChanged);

            var targets = new TargetsViewModel();
            targets.AddComputers(new[] { "PC2" });
            TargetListViewModel.Get(saved.TargetListId).ImportInto(targets);
            var deployment = new DeploymentViewModel(PackageViewModel.AllPackages.Single(), targets.Select(item => item.Name).ToList(), null);
            deployment.Save();
            Assert.Equal(new[] { "PC2", "pc1" }, Deployment.Open(deployment.Id).Computers.Select(item => item.Name));
        }

        [Fact]
        public void ATargetListPrintsItsNameDescriptionAndComputers()
        {
            var list = new TargetListViewModel(null) { Name = "Office", Description = "The office's computers" };
            list.Targets.AddComputers(new[] { "pc1", "pc2" });
            var report = new QuabeNix.ZALVOTODeploy.Reports.TargetListXtraReport(list);
            var data = Assert.IsType<QuabeNix.ZALVOTODeploy.Reports.TargetListReportDataSet>(report.DataSource);
            Assert.Equal("The office's computers", data.Tables["TargetList"].Rows[0]["Description"]);
            Assert.Equal(new object[] { "pc1", "pc2" }, data.Tables["Targets"].Rows.Cast<System.Data.DataRow>().Select(row => row["Name"]));
        }

        [Fact]
        public void AFileImportReadsOneNameALineAndReportsAnEmptyOrMissingFile()
        {
            TestDatabase.Create();
            var folder = TestFolder.Create();
            var file = Path.Combine(folder, "computers.txt");
            File.WriteAllText(file, "pc1\r\n\r\n  pc2  \npc1\n");
            var targets = new TargetsViewModel();
            TargetFile.Import(file, targets);
            Assert.Equal(new[] { "pc1", "pc2" }, targets.Select(item => item.Name));

            File.WriteAllText(file, "\n \n");
            Assert.Throws<InvalidDataException>(() => TargetFile.Import(file, targets));
            Assert.Throws<FileNotFoundException>(() => TargetFile.Import(Path.Combine(folder, "none.txt"), targets));
        }

        [Fact]
        public void TheTargetFiltersOfThePreferencesApplyToTheComputersAnImportYields()
        {
            TestDatabase.Create();
            var panel = new TargetFiltersSettingsViewModel();
            TargetFilterViewModel refreshed = null;
            panel.RefreshFilters.Subscribe(filter => refreshed = filter);
            panel.AddFilter.Execute(new TargetFilterViewModel { Filter = "old-*" });
            Assert.Same(refreshed, Assert.Single(panel.Exclusions));
            Assert.Equal("old-*", Assert.Single(new TargetFiltersSettingsViewModel().Exclusions).Filter);

            var file = Path.Combine(TestFolder.Create(), "computers.txt");
            File.WriteAllText(file, "pc1\nOLD-pc2\nsrv3\n");
            var targets = new TargetsViewModel();
            TargetFile.Import(file, targets);
            Assert.Equal(new[] { "pc1", "srv3" }, targets.Select(item => item.Name));

            panel.AddFilter.Execute(new TargetFilterViewModel { Filter = "pc*", IsInclude = true });
            File.WriteAllText(file, "pc4\nsrv5\nold-pc6\n");
            TargetFile.Import(file, targets);
            Assert.Equal(new[] { "pc1", "srv3", "pc4" }, targets.Select(item => item.Name));
        }

        [Fact]
        public void ARetrievalIsListedWhileItRunsAndCancellingItEndsItWithoutItsComputers()
        {
            var targets = new TargetsViewModel();
            var retrievals = new QuabeNix.ZALVOTODeploy.Targets.TargetRetrievals();
            var running = retrievals.ImportAsync(targets, "Active Directory", "OU=Office", cancellation =>
            {
                cancellation.WaitHandle.WaitOne();
                return new[] { "pc1", "pc2" };
            });

            var notification = Assert.Single(retrievals.Notifications);
            Assert.Equal("Active Directory", notification.StatusTitle);
            notification.Task.Cancel();
            Assert.True(notification.Task.IsCancellationRequested);
            Assert.True(running.Wait(10000));
            Assert.Empty(retrievals.Notifications);
            Assert.Empty(targets);
        }

        [Fact]
        public async System.Threading.Tasks.Task ActiveDirectoryWithNoDomainEndsTheRetrievalWithoutComputersOrLink()
        {
            var targets = new TargetsViewModel();
            var retrievals = new QuabeNix.ZALVOTODeploy.Targets.TargetRetrievals();

            // As TargetsEditor's ImportActiveDirectory reads the domain's computers: Mono's directory has no domain to
            // find, and its exception, which the editor shows as a warning, ends the retrieval without computers.
            Assert.NotNull(await Record.ExceptionAsync(() => retrievals.ImportAsync(targets, "Active Directory", null, cancellation => ActiveDirectoryTargets.GetComputerNames(null, cancellation))));
            Assert.Empty(retrievals.Notifications);
            Assert.NotNull(Record.Exception(() => ActiveDirectoryTargets.AddLink(null, targets)));
            Assert.Empty(targets);
        }

        [Fact]
        public void ASpiceworksGroupIsReadThroughItsReplacementAndSyncedAlone()
        {
            TestDatabase.Create();
            QuabeNix.Spiceworks.SpiceworksSettings.Current.ServerAddress.Value = TestFolder.StandIn("Spiceworks/Spiceworks.xml");
            Assert.Null(QuabeNix.Spiceworks.SpiceworksCache.LastSync);

            // The cache, never synced, syncs from the server when the group list reads it.
            var groups = new QuabeNix.Spiceworks.SpiceworksCacheViewModel(new QuabeNix.Spiceworks.SpiceworksCache()).Groups.ToList();
            Assert.NotNull(QuabeNix.Spiceworks.SpiceworksCache.LastSync);
            Assert.Equal(new[] { "Servers", "Workstations" }, groups.Select(group => group.Name));
            Assert.Equal(new[] { "DESK-01", "DESK-02" }, groups[1].Computers.Select(computer => computer.Name));
            var targets = new TargetsViewModel();
            targets.AddLink(TargetLinkKind.Spiceworks, groups[1].Model.Id.Value.ToString(), groups[1].Name);
            Assert.Equal(new[] { "DESK-01", "DESK-02" }, targets.ComputerNames);

            var updated = new System.Collections.Generic.List<int>();
            QuabeNix.Spiceworks.SpiceworksGroupClient.Current.Updated.Subscribe(id => updated.Add(id.Value));
            QuabeNix.ZALVOTODeploy.Preferences.SpiceworksSettingsViewModel.Current.SyncGroups(groups[1].Model.Id);
            Assert.Equal(new[] { 2 }, updated);
        }

        [Fact]
        public async System.Threading.Tasks.Task InventoryComputersAndACollectionLinkComeThroughItsReplacementWithTheFilters()
        {
            TestDatabase.Create();
            ZALVOTOInventorySettings.Current.InstallFolder.Value = TestFolder.StandIn("ZALVOTOInventory");
            new TargetFiltersSettingsViewModel().AddFilter.Execute(new TargetFilterViewModel { Filter = "ACC-02" });
            var root = (await QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory.ZALVOTOInventoryNodeViewModelNode.OpenAll()).Single();
            var accounting = (QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory.ZALVOTOInventoryCollectionViewModel)root.Children[1].Children[0];
            var targets = new TargetsViewModel();
            targets.ImportComputers(accounting.Computers.Select(computer => computer.Model.Name));
            Assert.Equal(new[] { "ACC-01" }, targets.Select(item => item.Name));

            targets.AddLink(TargetLinkKind.ZALVOTOInventory, "2", "All Computers");
            Assert.Equal(new[] { "ACC-01", "ZALVOTO Inventory: All Computers" }, targets.Select(item => item.Name));
            Assert.Equal(new[] { "ACC-01", "SALES-01" }, targets.ComputerNames);
        }

        [Fact]
        public void ALinkToATargetListIsResolvedToItsComputersStartingAtItsStepWhenTheDeploymentIsSaved()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("insert into PackageDefinitions (PackageDefinitionId, Timeout) values (7, 5)");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (3, 'Package A', 7)");
            }

            AppViewModel.Current.Load();
            var list = new TargetListViewModel(null) { Name = "Office" };
            list.Targets.AddComputers(new[] { "pc1", "pc2" });
            list.AcceptChanges();
            var targets = new TargetsViewModel();
            targets.AddComputers(new[] { "pc3" });
            targets.AddLink(TargetLinkKind.TargetList, list.TargetListId.ToString(), list.Name);
            list.Targets.AddComputers(new[] { "pc4" });
            list.AcceptChanges();
            new TargetFiltersSettingsViewModel().AddFilter.Execute(new TargetFilterViewModel { Filter = "pc2" });

            // The link started at step 2.3 (StepSelectionSubMenu's item: step 3 of the package that step 2 nests) starts each of its computers there.
            ((TargetPackageComputerViewModel)targets.Last()).SetPackage(new PackageId(4), new PackageStepId(3), new List<KeyValuePair<PackageId, PackageStepId>> { new KeyValuePair<PackageId, PackageStepId>(new PackageId(3), new PackageStepId(2)) });
            var deployment = new DeploymentViewModel(PackageViewModel.AllPackages.Single(), null, null);
            deployment.Model.Targets.AddRange(targets.Select(item => item.Model));
            deployment.Save();
            Assert.Equal(new[] { "pc3", "pc1", "pc4" }, Deployment.Open(deployment.Id).Computers.Select(item => item.Name));
            Assert.Equal(new[] { null, "2.3", "2.3" }, Deployment.Open(deployment.Id).Computers.Select(item => item.StartStepNumber));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using QuabeNix.Data;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.ZALVOTODeploy.Packages;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsoleDeploymentTests
    {
        [Fact]
        public void ANewDeploymentIsQueuedForItsComputersAndTheServiceRunsIt()
        {
            var package = CreatePackage();
            var empty = new DeploymentViewModel(package, null, null);
            var deployment = new DeploymentViewModel(package, new List<string> { "pc1.invalid", "pc2.invalid" }, null);

            Assert.False(empty.CanSave);
            Assert.True(deployment.CanSave);
            deployment.Save();

            Assert.Equal(DeploymentStatus.Queued, deployment.Status);
            Assert.Same(deployment, DeploymentViewModel.AllDeployments.Single());
            Assert.Equal(new[] { "pc1.invalid", "pc2.invalid" }, Deployment.Open(deployment.Id).Computers.Select(item => item.Name));
            ProgramRun.Execute(new RunQueuedDeployments());
            ProgramRun.WaitFor(() => Deployment.Open(deployment.Id).Status == DeploymentStatus.Finished);
            DeploymentViewModel.Refresh();
            Assert.True(deployment.IsFinished);
            Assert.Equal(2, deployment.ComputerCounts.Failed);
            Assert.Empty(Deployment.GetIdsByStatus(DeploymentStatus.Queued));
            Assert.All(Deployment.Open(deployment.Id).Computers, computer =>
            {
                Assert.Equal("Finished", computer.Stage);
                Assert.Equal(computer.Name, computer.Error.Data["Computer Name"]);
                Assert.Equal(@"Tools\Package A", computer.Error.Data["Package"]);
            });
        }

        [Fact]
        public void ATargetStartedAtAChosenStepRecordsThatStepAndTheServiceRunsFromIt()
        {
            CreatePackage();
            TestDatabase.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, NestedPackageId) values (7, 2, 'NestedPackage', 'Package B', 4)");
            TestDatabase.Execute("insert into PackageDefinitions (PackageDefinitionId) values (8)");
            TestDatabase.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile) values (8, 1, 'Install', 'Install B1', '/packages/b1.msi'), (8, 2, 'Install', 'Install B2', '/packages/b2.msi'), (8, 3, 'Install', 'Install B3', '/packages/b3.msi')");
            TestDatabase.Execute("insert into Packages (PackageId, Path, PackageDefinitionId) values (4, 'Package B', 8)");
            AppViewModel.Current.Load();
            var package = PackageViewModel.Get(new PackageId(3));
            var deployment = new DeploymentViewModel(package, new List<string> { "pc1", "pc2", "pc3" }, null);
            var targets = deployment.Targets.Cast<TargetPackageComputerViewModel>().ToList();

            // StepSelectionSubMenu's item for step 2.3 (the nested package's step, with the step that nests it); Redeploy's step 2.1.
            var nested = package.Steps[1];
            var inner = ((NestedPackageStepViewModel)nested).TargetPackage.Steps[2];
            var args = new TargetPackageComputerViewModel.StepSelectionMenuItemArgs(inner.Package?.Id, inner.Id, new List<KeyValuePair<PackageId, PackageStepId>> { new KeyValuePair<PackageId, PackageStepId>(nested.Package?.Id, nested.Id) });
            Assert.False(TargetPackageComputerViewModel.CanSetStartingTargets(args));
            targets[0].SetPackage(args.PackageId, args.PackageStepId, args.Parents);
            targets[1].SetPackage(package.Id, PackageDefinition.GetStepId(7, "2.1"), null);
            Assert.Equal("Start at step 2.3", targets[0].StartStepDisplay);
            deployment.Save();

            using (var database = DatabaseManager.Current.NewDatabase())
            {
                var rows = database.Query("select StartStep, StartStepNumber from DeploymentComputers order by Name").ToList();
                Assert.Equal(new object[] { 2L, 2L, null }, rows.Select(row => row["StartStep"]));
                Assert.Equal(new object[] { "2.3", null, null }, rows.Select(row => row["StartStepNumber"]));
            }

            // The service's runner steps, behind the Pro check, for the computers as it reads them.
            var steps = RunningDeployment.Start(deployment.Id).Computers.Select(item => item.GetRunnerSteps()).ToList();
            var nestedSteps = steps.Select(item => ((QuabeNix.Remote.Agent.IRunnerStepContainer)item[1]).GetSteps().ToList()).ToList();
            Assert.Equal(new[] { false, true }, steps[0].Select(item => item.IsEnabled));
            Assert.Equal(new[] { "Install B1", "Install B2", "Install B3" }, nestedSteps[0].Select(item => item.Title));
            Assert.Equal(new[] { false, false, true }, nestedSteps[0].Select(item => item.IsEnabled));
            Assert.Equal(new[] { false, true }, steps[1].Select(item => item.IsEnabled));
            Assert.Equal(new[] { true, true, true }, nestedSteps[1].Select(item => item.IsEnabled));
            Assert.Equal(new[] { true, true }, steps[2].Select(item => item.IsEnabled));
        }

        [Fact]
        public void TheWindowsOptionsReachTheDeploymentsOwnDefinitionThatTheServiceRuns()
        {
            var package = CreatePackage();
            DatabaseManager.WriteSetting("Deployment.OfflinePolicy", "CancelInstallation");
            OfflineSettings.Current.IsRetryEnabled.Value = false;
            var deployment = SaveWithOptions(package, "offline.invalid");

            var running = RunningDeployment.Start(deployment.Id);
            Assert.Equal(CopyMode.Pull, running.Package.EffectiveCopyMode);
            Assert.Equal("Install A", running.Package.Steps.Single().Title);
            Assert.Equal(new object[] { @"OFFICE\admin", true, 4 }, new object[] { running.Deployment.UserName, running.Deployment.RunAsLocalSystem, running.Deployment.InventoryScanProfileId });
            Assert.Null(PackageDefinition.Open(7).CopyMode);
            running.Run();
            Assert.Equal(3, RetryQueueComputer.OpenAll().Single().MaxTries);
        }

        [Fact]
        public void TheSelectedDeploymentsComputersReachTheComputerList()
        {
            var package = CreatePackage();
            var deployments = new[] { new List<string> { "pc1", "pc2" }, new List<string> { "pc3" } }.Select(computers => new DeploymentViewModel(package, computers, null)).ToList();
            deployments.ForEach(item => item.Save());
            var selected = new SelectedDeploymentsCollection();
            var changed = false;
            selected.Changed.Subscribe((sender, e) => changed = true);
            ((QuabeNix.DevEx.ITableGridSelectedObjects)selected).Reset(deployments);

            var loaded = new System.Threading.ManualResetEventSlim();
            var computers = DeploymentComputerViewModelCollection.Create(selected.ToList(), System.Threading.CancellationToken.None, loaded.Set);
            Assert.True(changed);
            Assert.True(loaded.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal(new[] { "pc1", "pc2", "pc3" }, computers.Values.Select(item => item.Name).OrderBy(name => name));
        }

        [Fact]
        public void RedeployToFailedQueuesOnlyTheFailedComputersWithTheDeploymentsOwnOptions()
        {
            var deployment = SaveWithOptions(CreatePackage(), "pc1", "pc2", "pc3");
            TestDatabase.Execute("update DeploymentComputers set Stage = 'Finished', Error = '<Error Type=\"X\" Message=\"failed\" />' where Name != 'pc2'");

            // As Redeploy to Failed (and Redeploy, Resume from the Failed Step) hand it to the deployment window, whose Deploy saves it.
            var failed = DeploymentComputerClient.Current.OpenAllForDeployment(deployment.Id).Where(item => item.IsFailed).Select(item => item.Name).ToList();
            var redeploy = new DeploymentViewModel(deployment, failed);
            redeploy.Save();

            Assert.Equal(new[] { "pc1", "pc3" }, Deployment.Open(redeploy.Id).Computers.Select(item => item.Name));
            Assert.Equal(2, DeploymentViewModel.AllDeployments.Count());
            var running = RunningDeployment.Start(redeploy.Id);
            Assert.Equal(new object[] { @"OFFICE\admin", true, 4 }, new object[] { running.Deployment.UserName, running.Deployment.RunAsLocalSystem, running.Deployment.InventoryScanProfileId });
            Assert.Equal(CopyMode.Pull, running.Package.EffectiveCopyMode);
            Assert.Equal(new object[] { true, 3 }, new object[] { running.Package.RetryQueueSettings.IsRetryEnabled, running.Package.RetryQueueSettings.RetryMaxTries });
        }

        [Fact]
        public void AbortEndsARunningDeploymentAndAQueuedOne()
        {
            var package = CreatePackage();
            var running = new DeploymentViewModel(package, new List<string> { "pc1" }, null);
            var queued = new DeploymentViewModel(package, new List<string> { "pc2" }, null);
            running.Save();
            queued.Save();
            var service = RunningDeployment.Start(running.Id);
            DeploymentViewModel.Refresh();

            running.Abort();
            queued.Abort();
            Assert.Equal("Aborting", Deployment.Open(running.Id).Computers.Single().Stage);
            service.Run();
            DeploymentViewModel.Refresh();

            foreach (var deployment in new[] { running, queued })
            {
                Assert.True(deployment.IsFinished);
                Assert.Equal("AbortedException", Deployment.Open(deployment.Id).Computers.Single().Error.TypeName);
            }
        }

        [Fact]
        public void AnOfflineComputerWaitsInTheRetryQueueUntilItsNextTry()
        {
            var package = CreatePackage();
            // As the Deployments panel's offline policy box sets it.
            QuabeNix.ZALVOTODeploy.Preferences.DeploymentSettingsViewModel.Current.OfflinePolicy = DeploymentOfflinePolicy.CancelInstallation;
            var deployment = new DeploymentViewModel(package, new List<string> { "offline.invalid" }, null);
            deployment.Save();
            RunningDeployment.Start(deployment.Id).Run();

            var notified = false;
            package.PropertyChanged.Subscribe((sender, e) => notified |= e.PropertyName == nameof(package.RetryQueuePackages));
            RetryQueuePackageViewModel.Refresh();
            var queued = package.RetryQueuePackages.Single();
            Assert.True(notified);
            Assert.Equal("offline.invalid", queued.RetryQueueComputerViewModel.Name);
            Assert.Equal(9, queued.RemainingTries);
            Assert.True(queued.NextTry > DateTime.Now.AddMinutes(59));
            RetryQueueComputer.RetryDue();
            Assert.Single(Deployment.GetIdsByStatus(DeploymentStatus.Finished));

            queued.RetryQueueComputerViewModel.Model.LastTry = DateTime.Now - OfflineSettings.Current.RetryInterval;
            RetryQueueComputerClient.Current.Save(queued.RetryQueueComputerViewModel.Model);
            RetryQueueComputer.RetryDue();

            var retry = Deployment.Open(Deployment.GetIdsByStatus(DeploymentStatus.Queued).Single());
            Assert.Equal("offline.invalid", retry.Computers.Single().Name);
            Assert.Equal(new List<DeploymentId> { retry.Id }, RetryQueueComputerClient.Current.GetLastDeploymentId(new[] { Tuple.Create(package.Id, "OFFLINE.invalid") }).Result);
        }

        [Fact]
        public void ThePerformancePanelsDefaultCopyModeIsTheOneTheServiceCopiesWith()
        {
            var package = CreatePackage();
            // As the Performance panel's Pull box sets it.
            QuabeNix.ZALVOTODeploy.Preferences.PerformanceSettingsViewModel.Current.ActualCopyMode = CopyMode.Pull;
            var deployment = new DeploymentViewModel(package, new List<string> { "pc1.invalid" }, null);
            deployment.Save();
            Assert.Equal(CopyMode.Pull, RunningDeployment.Start(deployment.Id).Package.EffectiveCopyMode);
        }

        [Fact]
        public void ARemovedTargetFilterNoLongerExcludesAComputerTheServiceRuns()
        {
            var package = CreatePackage();
            var filters = new QuabeNix.ZALVOTODeploy.Preferences.TargetFiltersSettingsViewModel();
            filters.AddFilter.Execute(new QuabeNix.ZALVOTODeploy.Preferences.TargetFilterViewModel { Filter = "old-*" });
            filters.AddFilter.Execute(new QuabeNix.ZALVOTODeploy.Preferences.TargetFilterViewModel { Filter = "srv*" });
            filters.AddFilter.Execute(new QuabeNix.ZALVOTODeploy.Preferences.TargetFilterViewModel { Filter = "old-*", IsInclude = true });
            var errors = new List<string>();
            for (var run = 0; run < 2; run++)
            {
                var deployment = new DeploymentViewModel(package, new List<string> { "old-pc.invalid", "pc2.invalid" }, null);
                deployment.Save();
                RunningDeployment.Start(deployment.Id).Run();
                errors.AddRange(Deployment.Open(deployment.Id).Computers.OrderBy(computer => computer.Name).Select(computer => computer.Error.TypeName));

                // As the exclusions list's Remove button does with the filter selected there.
                filters.RemoveFilters.Execute(filters.Exclusions.Where(filter => filter.Filter == "old-*").ToList());
            }

            Assert.Equal("TargetExcludedException", errors[0]);
            Assert.NotEqual("TargetExcludedException", errors[2]);

            // One that no inclusion filter matches is excluded too.
            Assert.Equal(new[] { "TargetExcludedException", "TargetExcludedException" }, new[] { errors[1], errors[3] });
            Assert.Equal(new[] { "srv*" }, filters.Exclusions.Select(filter => filter.Filter));
            Assert.Equal(new[] { "srv*" }, FilterSettings.Exclusions.Select(filter => filter.Pattern));
            Assert.Equal(new[] { "old-*" }, FilterSettings.Inclusions.Select(filter => filter.Pattern));
        }

        [Fact]
        public void TheHistoryPagesTheFinishedDeploymentsNewestFirstAndThePagersFilterNarrowsTheListsOwnFromTheFirstPage()
        {
            var package = CreatePackage();
            for (var i = 0; i < 4; i++)
            {
                new DeploymentViewModel(package, new List<string> { "pc" + i }, null).Save();
            }

            TestDatabase.Execute(@"update Deployments set Status = 'Finished', PackagePath = case DeploymentId when 2 then 'Package B' when 3 then 'Tools\Other A' else PackagePath end where DeploymentId < 4");
            var history = new DeploymentHistoryPagingViewModel();
            var refreshed = 0;
            history.RequestSourceRefresh = () => refreshed++;
            var first = new DevExpress.Xpf.Data.FetchPageAsyncArgs { Take = 1 };
            var page = new DevExpress.Xpf.Data.FetchPageAsyncArgs { Take = 10, Filter = new DeploymentHistoryFilter { FoldersIn = { "Tools" } } };

            history.FetchPageCommand.Execute(first);
            Assert.Equal(3, history.TotalCount);
            Assert.Equal(3, ((DeploymentViewModel)first.Result.Single()).Id.Value);
            Assert.Equal(Environment.MachineName, DeploymentViewModel.AllDeployments.First().DeployConsole);

            history.FilterByPackageName("Package");
            history.FetchPageCommand.Execute(page);
            Assert.Equal(new[] { 1 }, page.Result.Cast<DeploymentViewModel>().Select(item => item.Id.Value));
            history.RefreshCountOnly();
            Assert.Equal(1, history.TotalCount);

            history.FilterByPackageName(string.Empty);
            history.FetchPageCommand.Execute(page);
            Assert.Equal(new[] { 3, 1 }, page.Result.Cast<DeploymentViewModel>().Select(item => item.Id.Value));
            Assert.Equal(2, refreshed);
            Assert.Equal(0, history.PageIndex);
        }

        [Fact]
        public void TheHistoryKeepsOnlyTheStatusesCheckedInItsStatusColumn()
        {
            var package = CreatePackage();
            for (var i = 0; i < 4; i++)
            {
                new DeploymentViewModel(package, new List<string> { "pc" + i }, null).Save();
            }

            TestDatabase.Execute("update Deployments set Status = case when DeploymentId < 3 then 'Finished' when DeploymentId = 3 then 'Running' else 'Queued' end");
            var history = new DeploymentHistoryPagingViewModel();
            List<int> Fetch(params DeploymentStatus[] statuses)
            {
                var criteria = new InOperator { LeftOperand = new OperandProperty { PropertyName = "Status" } };
                criteria.Operands.AddRange(statuses.Select(status => new OperandValue { Value = status }));
                var page = new DevExpress.Xpf.Data.FetchPageAsyncArgs { Take = 10, Filter = DeploymentHistoryFilterTranslator.Translate(criteria) };
                history.FetchPageCommand.Execute(page);
                return page.Result.Cast<DeploymentViewModel>().Select(item => item.Id.Value).ToList();
            }

            Assert.Equal(new[] { 2, 1 }, Fetch(DeploymentStatus.Finished, DeploymentStatus.Queued));
            Assert.Empty(Fetch(DeploymentStatus.Running, DeploymentStatus.Queued));
            Assert.Equal(0, history.TotalCount);
        }

        [Fact]
        public void TheHistoryFilterTranslatesTheGridsColumnFilters()
        {
            var status = new InOperator { LeftOperand = new OperandProperty { PropertyName = "RowData.Row.Status" } };
            status.Operands.Add(new OperandValue { Value = "Failed" });
            status.Operands.Add(new OperandValue { Value = "Running" });
            var name = new FunctionOperator { OperatorType = FunctionOperatorType.Contains };
            name.Operands.Add(new OperandProperty { PropertyName = "PackageName" });
            name.Operands.Add(new OperandValue { Value = "%Zip%" });
            var folderIsNull = new FunctionOperator { OperatorType = FunctionOperatorType.IsNull };
            folderIsNull.Operands.Add(new OperandProperty { PropertyName = "FolderPath" });
            var criteria = new GroupOperator();
            criteria.Operands.Add(status);
            criteria.Operands.Add(name);
            criteria.Operands.Add(new BinaryOperator("ComputerCounts.Failed", 2) { OperatorType = BinaryOperatorType.Greater });
            criteria.Operands.Add(new BinaryOperator("Created", new DateTime(2026, 12, 1)) { OperatorType = BinaryOperatorType.GreaterOrEqual });
            criteria.Operands.Add(new UnaryOperator { OperatorType = UnaryOperatorType.Not, Operand = folderIsNull });
            criteria.Operands.Add(new BinaryOperator("DeployConsole", string.Empty));

            var filter = DeploymentHistoryFilterTranslator.Translate(criteria);

            Assert.Equal(new[] { "Failed", "Running" }, filter.Statuses);
            Assert.Equal("Zip", filter.PackageNameLike);
            Assert.Equal(3, filter.FailedCountMin);
            Assert.Null(filter.FailedCountMax);
            Assert.Equal(new DateTime(2026, 12, 1), filter.CreatedFrom);
            Assert.Null(filter.CreatedTo);
            Assert.True(filter.FoldersExcludeBlanks);
            Assert.False(filter.FoldersIncludeBlanks);
            Assert.True(filter.DeployConsolesIncludeBlanks);
            Assert.Empty(DeploymentHistoryFilterTranslator.Translate(null).Statuses);
        }

        /// <summary>
        /// Saves a deployment with options that are not its package's, as the deployment window sets them.
        /// </summary>
        private static DeploymentViewModel SaveWithOptions(PackageViewModel package, params string[] computers)
        {
            var deployment = new DeploymentViewModel(package, computers.ToList(), new QuabeNix.Authentication.CredentialsId(@"OFFICE\admin"))
            {
                RunAs = QuabeNix.Runner.RunAsUser.LocalSystem,
                CopyMode = AppliedCopyMode.LocalCopy,
                InventoryScanProfile = new QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory.InventoryScanProfileViewModel(4, "Scan"),
            };
            deployment.RetryQueueSettings.IsInherited = false;
            deployment.RetryQueueSettings.IsRetryEnabled = true;
            deployment.RetryQueueSettings.RetryMaxTries = 3;
            deployment.Save();
            return deployment;
        }

        private static PackageViewModel CreatePackage()
        {
            TestDatabase.Create();
            TestDatabase.Execute("insert into PackageDefinitions (PackageDefinitionId, Timeout) values (7, 5)");
            TestDatabase.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile, SuccessCodes) values (7, 1, 'Install', 'Install A', '/packages/a.msi', '0')");
            TestDatabase.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (3, 'Tools\Package A', 7)");
            AppViewModel.Current.Load();
            return PackageViewModel.AllPackages.Single();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Data;
using QuabeNix.Diagnostics;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.RBAC;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.ZALVOTODeploy.RBAC;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsoleScheduleTests
    {
        [Fact]
        public void TheListReadsEverySchedulesAndEnableIsSavedForTheService()
        {
            var schedule = SaveSchedule(Packages().Take(1), "pc1");
            ScheduleViewModel.AllSchedules.ResetWith(new ScheduleViewModel[0]);
            ScheduleViewModel.Refresh();
            var listed = ScheduleViewModel.AllSchedules.Single();

            listed.SetEnabled(false);

            Assert.Equal(schedule.Id, listed.Id);
            Assert.Equal("Nightly", listed.Name);
            Assert.Empty(Schedule.OpenAll());
            Assert.False(Schedule.OpenAllForConsole().Single().IsEnabled);
        }

        [Fact]
        public void ASavedScheduleIsTheOneTheServiceStartsEachPackageInItsOrderAndOneWithoutTargetsIsRefused()
        {
            var empty = ScheduleViewModel.NewSchedule();
            var thread = new StartScheduledDeployments();
            var packages = Packages();
            packages.Reverse();
            var schedule = SaveSchedule(packages, "pc1", "pc2");
            schedule.Start = DateTime.Now.AddSeconds(1);
            schedule.AcceptChanges();

            Assert.False(empty.CanSave);
            Assert.Throws<InvalidOperationException>(() => empty.AcceptChanges());

            // Due, it starts nothing in free mode; behind the check, the thread's own start queues the schedule's packages.
            System.Threading.Thread.Sleep(1500);
            ProgramRun.Execute(thread);
            Assert.Empty(Deployment.GetIdsByStatus(DeploymentStatus.Queued));
            typeof(StartScheduledDeployments).GetMethod("Start", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { Schedule.Open(schedule.Id) });
            var queued = Deployment.GetIdsByStatus(DeploymentStatus.Queued).Select(id => Deployment.Open(id)).ToList();
            Assert.Equal(new[] { @"Tools\Package B", @"Tools\Package A" }, queued.Select(item => item.PackagePath));
            Assert.All(queued, item => Assert.Equal(schedule.Id, item.ScheduleId));
            Assert.All(queued, item => Assert.Equal(new[] { "pc1", "pc2" }, item.Computers.Select(computer => computer.Name)));
            Assert.Null(Schedule.Open(schedule.Id).LastError);
        }

        [Fact]
        public void DeployOnceOpensTheSchedulesPackagesWithoutTargets()
        {
            var schedule = SaveSchedule(Packages(), "pc1", "pc2");

            // AllSchedulesPage's Deploy Once opens the deployment window on these, where the user adds the targets.
            var deployments = schedule.CreateDeployOnceDeployments();

            Assert.Equal(new[] { "Package A", "Package B" }, deployments.Select(item => item.PackageName));
            Assert.All(deployments, item => Assert.Empty(item.Targets));
            Assert.All(deployments, item => Assert.False(item.CanSave));
        }

        [Fact]
        public void DeployOnceOnAPackagesSchedulesTabPromptsThePagesPackageToTheSchedulesTargets()
        {
            var schedule = SaveSchedule(Packages(), "pc1", "pc2");
            DeploymentViewModel prompted = null;
            Action<DeploymentViewModel> prompt = item => prompted = item;

            // The tab's Deploy Once link (its sidebar) reaches PackagePageScheduleList's binding, which runs this with the page's package.
            DeploymentViewModel.CommandHandlers.OnPromptToStart.Subscribe(prompt);
            try
            {
                schedule.Commands.CreateDeployment.Execute(PackageViewModel.Get(new PackageId(4)));
            }
            finally
            {
                DeploymentViewModel.CommandHandlers.OnPromptToStart.Unsubscribe(prompt);
            }

            Assert.Equal("Package B", prompted.PackageName);
            Assert.Equal(new[] { "pc1", "pc2" }, prompted.Targets.Select(item => item.Name));
        }

        [Fact]
        public void TheDeleteKeysPromptDeletesTheSchedulesOnceAllowed()
        {
            var schedule = SaveSchedule(Packages(), "pc1");
            var allow = false;
            void Prompt(ScheduleViewModel.CommandHandlers.PromptAllowSchedulesArgs e) => e.Allow = allow && e.Schedules.SequenceEqual(new[] { schedule });
            ScheduleViewModel.CommandHandlers.OnPromptDeleteSchedules.Published += Prompt;
            try
            {
                // ScheduleList's Delete binding.
                ScheduleViewModel.PromptDelete(new[] { schedule });
                Assert.NotNull(Schedule.Open(schedule.Id));
                allow = true;
                ScheduleViewModel.PromptDelete(new[] { schedule });
            }
            finally
            {
                ScheduleViewModel.CommandHandlers.OnPromptDeleteSchedules.Published -= Prompt;
            }

            Assert.Empty(Schedule.OpenAllForConsole());
            Assert.DoesNotContain(schedule, ScheduleViewModel.AllSchedules);
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                Assert.Equal(0L, database.ExecuteScalar("select (select count(*) from ScheduleComputers) + (select count(*) from SchedulePackages)"));
            }
        }

        [Fact]
        public void TheListsRowsShowTheLastRunAndErrorThatTheServiceRecordsKeepingTheList()
        {
            var schedule = SaveSchedule(Packages().Take(1), "pc1");
            ScheduleViewModel.Refresh();
            DeploymentViewModel.Refresh();
            var triggers = schedule.ScheduleTriggers;
            var changes = new List<QuabeNix.Containers.NotifyCollectionChangedEventArgs<ScheduleViewModel>>();
            var changed = new List<string>();
            ScheduleViewModel.AllSchedules.Changed.Subscribe((sender, e) => changes.Add(e));
            schedule.PropertyChanged.Subscribe((sender, e) => changed.Add(e.PropertyName));
            Assert.Equal(string.Empty, schedule.LastRunElapsedDisplay);

            // The service starts it (the command line's StartSchedule, as its thread does behind the check), then fails to.
            var start = new QuabeNix.ZALVOTODeploy.Commands.StartSchedule { ScheduleId = schedule.Id.Value };
            ProgramRun.Execute(start);
            TestDatabase.Execute("create trigger Refuse before insert on Deployments begin select raise(abort, 'Disk full'); end");
            Assert.ThrowsAny<Exception>(() => ProgramRun.Execute(start));

            // Another console saves a schedule.
            var other = Schedule.Create();
            other.Name = "Weekly";
            other.Save();

            // The App's timer: only the new schedule joins the list, so the schedule window keeps its copy of another.
            DeploymentViewModel.Refresh();
            ScheduleViewModel.Refresh();

            Assert.Same(schedule, ScheduleViewModel.AllSchedules.First());
            Assert.Equal(new[] { "Weekly" }, changes.Single().NewItems.Select(item => item.Name));
            Assert.Empty(changes.Single().OldItems);
            Assert.Same(triggers, schedule.ScheduleTriggers);
            Assert.Contains(string.Empty, changed);
            Assert.Contains("Disk full", schedule.LastError);
            Assert.NotEqual(string.Empty, schedule.LastRunElapsedDisplay);
            Assert.NotEqual(string.Empty, schedule.NextRunElapsedDisplay);
        }

        [Fact]
        public void StartScheduleSavesNoDeploymentWithoutTargetsAndRecordsTheStartsError()
        {
            var schedule = SaveSchedule(Packages().Take(1), "pc1");
            Schedule.SetLastError(schedule.Id, Error.Create(new InvalidOperationException("Earlier")));
            TestDatabase.Execute("delete from ScheduleComputers");
            ScheduleViewModel.Refresh();

            schedule.StartNow();
            Assert.Empty(Deployment.GetIdsByStatus(DeploymentStatus.Queued));
            Assert.Null(Schedule.Open(schedule.Id).LastError);

            TestDatabase.Execute("insert into ScheduleComputers (ScheduleId, Name) values (@0, 'pc1')", schedule.Id);
            TestDatabase.Execute("create trigger Refuse before insert on Deployments begin select raise(abort, 'Disk full'); end");
            ScheduleViewModel.Refresh();
            schedule.StartNow();
            Assert.Contains("Disk full", Error.Deserialize(Schedule.Open(schedule.Id).LastError).Message);
        }

        [Fact]
        public void SchedulesChosenInThePromptAreAttachedAndTheDetachPromptDetachesThem()
        {
            var packages = Packages();
            var schedule = SaveSchedule(packages.Take(1), "pc1");
            var notified = new List<object>();
            packages.ForEach(package => package.PropertyChanged.Subscribe((sender, e) =>
            {
                if (e.PropertyName == nameof(PackageViewModel.Schedules))
                {
                    notified.Add(sender);
                }
            }));
            void Choose(ScheduleViewModel.CommandHandlers.PromptForSchedulesEventArgs e) => e.Schedules.AddRange(ScheduleViewModel.AllSchedules.Except(e.AlreadyAttached));
            void Detach(ScheduleViewModel.CommandHandlers.PromptDeleteOrDetachSchedulesArgs e) => e.AllowDetach = true;
            ScheduleViewModel.CommandHandlers.OnPromptForSchedules.Published += Choose;
            ScheduleViewModel.CommandHandlers.OnPromptDeleteOrDetachSchedules.Published += Detach;
            try
            {
                Assert.Empty(ScheduleViewModel.PromptAttachSchedules(packages.Take(1).ToList()));
                Assert.Equal(new[] { schedule }, ScheduleViewModel.PromptAttachSchedules(packages.Skip(1).ToList()));
                Assert.Equal(new[] { schedule }, ScheduleViewModel.GetForPackage(packages[1]));
                ScheduleViewModel.PromptDetachSchedules(packages[0], new[] { schedule });
            }
            finally
            {
                ScheduleViewModel.CommandHandlers.OnPromptForSchedules.Published -= Choose;
                ScheduleViewModel.CommandHandlers.OnPromptDeleteOrDetachSchedules.Published -= Detach;
            }

            Assert.Equal(new[] { packages[1].Id.Value }, Schedule.Open(schedule.Id).PackageIds);
            Assert.Equal(packages[1].Id.Value, Schedule.Open(schedule.Id).PackageId);
            Assert.Empty(ScheduleViewModel.GetForPackage(packages[0]));
            ScheduleViewModel.Refresh();
            Assert.Equal(new[] { packages[1] }, ScheduleViewModel.Get(schedule.Id).Packages.Select(item => item.Package));
            Assert.Equal(new object[] { packages[1], packages[0] }, notified);
        }

        [Fact]
        public void TheWindowsNameAndTheDayAndTimeOfItsStartAreSaved()
        {
            Packages();
            var schedule = ScheduleViewModel.NewSchedule();
            schedule.Name = "Weekly";
            schedule.StartTime = new TimeSpan(14, 30, 0);
            schedule.StartDate = new DateTime(2030, 1, 2);
            schedule.Targets.Add("pc1");

            schedule.AcceptChanges();

            var saved = Schedule.Open(schedule.Id);
            Assert.Equal("Weekly", saved.Name);
            Assert.Equal(new DateTime(2030, 1, 2, 14, 30, 0), saved.Start);
        }

        [Fact]
        public void AnRBACRoleThatDeniesModifyStopsAScheduleSave()
        {
            var schedule = SaveSchedule(Packages().Take(1), "pc1");
            var roles = new DeployRBACViewModel();
            roles.Roles.Add(new RBACRole { Name = "Viewers", Users = Environment.UserName, CanModify = false });
            roles.Save();

            Assert.Equal("Viewers", new DeployRBACViewModel().Roles.Single().Name);
            Assert.False(new DeploymentPermissionTracker().HasPermissionToModify);
            Assert.True(schedule.RBACManager.SaveScheduleBlocked(false));
        }

        [Fact]
        public void TheRolesWindowDoesNotSaveTheGridsBlankNewRowAsARoleThatRefusesEveryone()
        {
            TestDatabase.Create();
            var roles = new DeployRBACViewModel();
            roles.Roles.Add(new RBACRole());
            roles.Save();

            Assert.Empty(new DeployRBACViewModel().Roles);
            Assert.True(new DeploymentPermissionTracker().HasPermissionToModify);
        }

        [Fact]
        public void TheWindowEditsACopyWhoseSaveWritesTheRowAndItsComputersAndUpdatesTheList()
        {
            var listed = SaveSchedule(Packages().Take(1), "pc1");
            var copy = listed.Clone();

            copy.Name = "Weekly";
            copy.TargetsEditorTargets.AddComputers(new[] { "pc2" });
            Assert.True(copy.IsChanged);
            Assert.Equal("Nightly", listed.Name);
            copy.AcceptChanges();

            Assert.False(copy.IsChanged);
            Assert.Equal("Weekly", listed.Name);
            Assert.Equal(new[] { "pc1", "pc2" }, Schedule.Open(listed.Id).Computers.Select(item => item.Name));
        }

        [Fact]
        public void PackagesReorderedInTheWindowsPackagesControlAreSavedInThatOrder()
        {
            var packages = Packages();
            var listed = SaveSchedule(packages, "pc1");
            var copy = listed.Clone();
            var selected = new QuabeNix.ZALVOTODeploy.Schedules.SelectedPackageDetailsCollection();
            ((QuabeNix.DevEx.ITableGridSelectedObjects)selected).Reset(copy.Packages.Where(item => item.Id == packages[1].Id).ToList());

            copy.Commands.Move(selected, 0);
            Assert.True(copy.IsChanged);
            Assert.Equal(new[] { 3, 4 }, Schedule.Open(listed.Id).PackageIds);
            copy.AcceptChanges();

            Assert.Equal(new[] { "Package B", "Package A" }, listed.Packages.Select(item => item.Name));
            Assert.Equal(4, Schedule.Open(listed.Id).PackageId);
        }

        [Fact]
        public void ThePageListsEverySchedulesAndItsPrintSourceBuildsTheSchedulesReport()
        {
            var schedule = SaveSchedule(Packages(), "pc1", "pc2");
            var provider = new PrintProvider();
            var source = new QuabeNix.ZALVOTODeploy.Reports.ScheduleReportSourceViewModel(
                provider,
                new QuabeNix.ZALVOTODeploy.Reports.ScheduleReportSource(() => new QuabeNix.ZALVOTODeploy.Reports.SchedulesXtraReport(new[] { schedule }), new[] { schedule.Model }));

            source.Print(null);
            Assert.Null(source.Report);
            provider.CanPrint = true;
            source.Print(null);

            Assert.Contains(schedule, QuabeNix.ZALVOTODeploy.Schedules.AllSchedulesViewModel.Current.Schedules);
            Assert.Equal("Schedule " + schedule.Id, source.Name);
            var report = source.Report;
            var row = ((System.Data.DataSet)report.DataSource).Tables["Schedules"].Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("Nightly", row["Name"]);
            Assert.Equal(new[] { "Package A", "Package B" }, row.GetChildRows("Packages").Select(item => item["Name"]));
            Assert.Equal(new[] { "pc1", "pc2" }, row.GetChildRows("Targets").Select(item => item["Name"]));

            // Disposed of, as the page does when it leaves: the report goes.
            source.Dispose();
            Assert.True(report.IsDisposed);
            Assert.Null(source.Report);
        }

        [Fact]
        public void ExportWritesTheListsSchedulesToTheFile()
        {
            var schedule = SaveSchedule(Packages(), "pc1", "pc2");
            var file = System.IO.Path.Combine(TestFolder.Create(), "Schedules.xml");

            // The Schedules page's Export... with none selected: ScheduleList.ExportFile writes the list's schedules.
            Exporter.Export(QuabeNix.AppInfo.Executing, QuabeNix.ZALVOTODeploy.Schedules.AllSchedulesViewModel.Current.Schedules).Save(file);

            var map = TransferFormat.Xml.Parse(Assert.Single(System.Xml.Linq.XDocument.Load(file).Root.Elements("Schedule")));
            Assert.Equal(new[] { "Nightly", "pc1,pc2", "3,4", "60" }, new[] { "Name", "Targets", "PackageIds", "Interval" }.Select(name => map[name]));
            Assert.Equal(schedule.Start.ToString("o"), map["Start"]);
        }

        [Fact]
        public void TheSchedulesDeploymentsReportListsItsDeploymentsAndTheirComputers()
        {
            var schedule = SaveSchedule(Packages().Take(1), "pc1");
            DeploymentViewModel.AllDeployments.ResetWith(new DeploymentViewModel[0]);
            schedule.StartNow();
            var source = new QuabeNix.ZALVOTODeploy.Reports.ScheduleReportSource(() => null, new[] { schedule.Model });

            var report = source.CreateReport(new QuabeNix.ZALVOTODeploy.Reports.ScheduleDeploymentsDetailReportNotificationDefinitionViewModel());

            Assert.IsType<QuabeNix.ZALVOTODeploy.Reports.ScheduleDeploymentsXtraReport>(report);
            var row = ((System.Data.DataSet)report.DataSource).Tables["DeployedSchedule"].Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("Nightly", row["Schedule"]);
            var deployment = row.GetChildRows("ScheduleDeployments").Single();
            Assert.Equal("Package A", deployment["Package"]);
            Assert.Equal(new[] { "pc1" }, deployment.GetChildRows("DeploymentComputers").Select(item => item["Name"]));
        }

        [Fact]
        public void TheQAWaitScheduleWaitsForTheSchedulesNewDeployment()
        {
            var schedule = SaveSchedule(Packages().Take(1), "pc1");
            DeploymentViewModel.AllDeployments.ResetWith(new DeploymentViewModel[0]);
            var started = System.Threading.Tasks.Task.Run(() =>
            {
                System.Threading.Thread.Sleep(300);
                schedule.StartNow();
            });

            // It answers only once the deployment is there.
            Assert.Equal("null", QuabeNix.ZALVOTODeploy.QA.QADeployConsoleApplication.Current.Execute("WaitScheduleCommand Id=" + schedule.Id));
            Assert.Equal(schedule, DeploymentViewModel.AllDeployments.Single().Schedule);
            started.Wait();
        }

        [Fact]
        public void TheSidebarsSelectedTriggerIsDisabledAndSaved()
        {
            var schedule = SaveSchedule(Packages().Take(1), "pc1");
            var selected = new QuabeNix.ScheduleTriggers.ScheduleTriggerViewModelCollection();

            // As the sidebar's Enabled box sets the triggers its list selects, then saves the schedule.
            ((QuabeNix.Controls.IAAListBoxSelectedObjects)selected).Reset(schedule.ScheduleTriggers);
            selected.Single().IsEnabled = false;
            schedule.AcceptChanges();

            Assert.False(Schedule.OpenAllForConsole().Single().IsEnabled);
            Assert.False(schedule.ScheduleTriggers.Single().IsEnabled);
        }

        private sealed class PrintProvider : QuabeNix.Output.IPrintSourceProviderBase
        {
            public bool CanPrint { get; set; }

            public IEnumerable<QuabeNix.Output.IPrintSource> PrintSources => Enumerable.Empty<QuabeNix.Output.IPrintSource>();

            public void InvalidatePrintSource()
            {
            }
        }

        private static ScheduleViewModel SaveSchedule(IEnumerable<PackageViewModel> packages, params string[] targets)
        {
            var schedule = ScheduleViewModel.NewSchedule();
            schedule.Name = "Nightly";
            schedule.Start = DateTime.Now.AddDays(1);
            schedule.Interval = 60;
            schedule.Targets.AddRange(targets);
            schedule.AttachPackages(packages);
            schedule.AcceptChanges();
            return schedule;
        }

        private static List<PackageViewModel> Packages()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("insert into PackageDefinitions (PackageDefinitionId, Timeout) values (7, 5)");
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile, SuccessCodes) values (7, 1, 'Install', 'Install A', '/packages/a.msi', '0')");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (3, 'Tools\Package A', 7)");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (4, 'Tools\Package B', 7)");
            }

            AppViewModel.Current.Load();
            return PackageViewModel.AllPackages.ToList();
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using QuabeNix.Data;
using QuabeNix.Diagnostics;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Preferences;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class DeployServiceTests
    {
        private static readonly Assembly CommandLine = typeof(QuabeNix.ZALVOTODeploy.Commands.Help).Assembly;

        [Fact]
        public void ServerStartAbortsTheDeploymentsLeftRunningAndStopEndsItsThreads()
        {
            TestDatabase.Create();
            var id = SaveDeployment(CreateSchedule(DateTime.Now.AddDays(1), null, "pc1", "pc2"));
            TestDatabase.Execute("update Deployments set Status = 'Running' where DeploymentId = @0", id);
            TestDatabase.Execute("update DeploymentComputers set Stage = 'Finished' where Name = 'pc2'");

            Server.Start();
            ProgramRun.WaitFor(() => Deployment.Open(id).Status == DeploymentStatus.Finished && ServiceThreadsRun());
            Server.Stop();

            var computers = Deployment.Open(id).Computers;
            Assert.Equal("Finished", computers[0].Stage);
            Assert.Equal("AbortedException", computers[0].Error.TypeName);
            Assert.Equal("Finished", computers[1].Stage);
            Assert.False(computers[1].IsFailed);
            ProgramRun.WaitFor(() => !Server.IsAlive);
        }

        [Fact]
        public void ADeploymentAndTheServiceInAllDeployToNoMoreComputersAtOnceThanThePerformancePanelSays()
        {
            TestDatabase.Create();
            PerformanceSettingsViewModel.Current.MaxComputersPerDeployment = 1;
            Assert.Equal(1, MostAtOnce("pc1"));

            PerformanceSettingsViewModel.Current.MaxComputersPerDeployment = 8;
            PerformanceSettingsViewModel.Current.MaxComputersPerServer = 1;
            Assert.Equal(1, MostAtOnce("pc2", "pc3"));
        }

        [Fact]
        public void EachDatabaseIsAConnectionOfItsOwnSoTheServicesThreadsNeverNestTransactions()
        {
            // A pooled connection passes from one Database to the next, and the pool may hand one to two threads at once
            // (its leak check races with a connection being handed out or returned), whose BEGINs then nest.
            TestDatabase.Create();
            using (var first = DatabaseManager.Current.NewDatabase())
            {
                first.Execute("create temp table Connection (Id integer)");
            }

            using (var second = DatabaseManager.Current.NewDatabase())
            {
                Assert.Empty(second.Query("select name from sqlite_temp_master"));
            }
        }

        /// <summary>
        /// Runs a deployment to two computers a prefix, all at once as the service's threads do, each computer held
        /// a moment as its runner starts, so that computers started together overlap; the most that ran at once.
        /// </summary>
        private static int MostAtOnce(params string[] prefixes)
        {
            var counts = new int[2]; // running now, the most at once
            var deployments = prefixes.Select(prefix => RunningDeployment.Start(SaveDeployment(CreateSchedule(DateTime.Now.AddDays(1), null, prefix + "a.invalid", prefix + "b.invalid")))).ToList();
            foreach (var computer in deployments.SelectMany(deployment => deployment.Computers))
            {
                ((QuabeNix.Remote.Agent.RemoteRunner)typeof(RunningDeploymentComputer).GetField("_runner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(computer)).Starting += (sender, e) =>
                {
                    lock (counts)
                    {
                        counts[1] = Math.Max(counts[1], ++counts[0]);
                    }

                    Thread.Sleep(500);
                    lock (counts)
                    {
                        counts[0]--;
                    }
                };
            }

            var threads = deployments.Select(deployment => new Thread(deployment.Run)).ToList();
            threads.ForEach(thread => thread.Start());
            Assert.All(threads, thread => Assert.True(thread.Join(TimeSpan.FromMinutes(1))));
            return counts[1];
        }

        [Fact]
        public void GetNextRunGivesTheFirstRunAtOrAfterTheWindowStart()
        {
            TestDatabase.Create();
            var start = new DateTime(2026, 1, 1, 8, 0, 0);
            var hourly = CreateSchedule(start, 60, "pc1");
            var once = CreateSchedule(start, null, "pc1");

            Assert.Equal(start, hourly.GetNextRun(start.AddDays(-1)));
            Assert.Equal(start, hourly.GetNextRun(start));
            Assert.Equal(start.AddHours(2), hourly.GetNextRun(start.AddHours(1).AddSeconds(1)));
            Assert.Equal(DateTime.MaxValue, once.GetNextRun(start.AddSeconds(1)));
        }

        [Fact]
        public void StartScheduleIsRefusedInFreeMode()
        {
            TestDatabase.Create();
            var schedule = CreateSchedule(DateTime.Now, null, "pc1");

            var run = ProgramRun.Start(CommandLine, "StartSchedule", "schedule=" + schedule.ScheduleId);

            Assert.Equal(1, run.ExitCode);
            Assert.Equal("The StartSchedule command requires ZALVOTO Deploy Pro.", run.Error.Trim());
            Assert.Empty(Deployment.GetIdsByStatus(DeploymentStatus.Queued));
        }

        [Fact]
        public void AScheduleThatAnotherProgramChangesReachesTheServicesListAtOnce()
        {
            TestDatabase.Create();
            var thread = new StartScheduledDeployments();
            var listed = (System.Collections.Generic.List<Schedule>)typeof(StartScheduledDeployments).GetField("_schedules", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(thread);
            ProgramRun.Execute(thread);

            var id = CreateSchedule(DateTime.Now.AddDays(1), null, "pc1").ScheduleId;
            ProgramRun.Execute(thread);
            Assert.Equal(new[] { id }, listed.Select(item => item.ScheduleId));
            TestDatabase.Execute("update Schedules set Interval = 60");
            ProgramRun.Execute(thread);
            Assert.Equal(60, listed.Single().Interval);
            TestDatabase.Execute("update Schedules set IsEnabled = 0");
            ProgramRun.Execute(thread);
            Assert.Empty(listed);
            TestDatabase.Execute("update Schedules set IsEnabled = 1");
            ProgramRun.Execute(thread);
            Assert.Single(listed);
            TestDatabase.Execute("delete from Schedules");
            ProgramRun.Execute(thread);
            Assert.Empty(listed);
        }

        [Fact]
        public void TheRepositoryTestRecordsAMissingFolderAndClearsItForAPresentOne()
        {
            TestDatabase.Create();
            RepositorySettings.Current.Path.Value = Path.Combine(TestFolder.Create(), "missing");
            var thread = new RepositoryTestThread();

            ProgramRun.Execute(thread);
            var missing = RepositorySettings.Current.TestError.Value;
            RepositorySettings.Current.Path.Value = TestFolder.Create();
            RepositorySettings.Current.StartTesting(true);
            ProgramRun.Execute(thread);

            Assert.NotEqual(string.Empty, missing);
            Assert.Equal(string.Empty, RepositorySettings.Current.TestError.Value);
            Assert.False(RepositorySettings.Current.IsTesting.Value);
        }

        [Fact]
        public void ANotificationIsNotSentInFreeMode()
        {
            TestDatabase.Create();
            using (var listener = new SmtpListener())
            {
                SetMailSettings(listener.Host);
                var id = SaveDeployment(CreateSchedule(DateTime.Now.AddDays(1), null, "pc1.invalid"));

                RunningDeployment.Start(id).Run();

                Assert.Equal(DeploymentStatus.Finished, Deployment.Open(id).Status);
                Assert.Empty(listener.Messages);
            }
        }

        [Fact]
        public void TheNotificationMailCarriesTheDeploymentsResultsWithTheConsolesMailSettingsBehindTheCheck()
        {
            TestDatabase.Create();
            using (var listener = new SmtpListener())
            {
                var panel = QuabeNix.Net.MailServerSettingsViewModel.Current;
                panel.Host = listener.Host;
                panel.Sender = "deploy@example.com";
                panel.NotifyAddresses = "admin@example.com\r\n";
                var deployment = RunningDeployment.Start(SaveDeployment(CreateSchedule(DateTime.Now.AddDays(1), null, "pc1.invalid", "pc2.invalid")));
                deployment.Run();

                // The lines of Notification.SendNotification that lie behind its licence check.
                typeof(RunningDeployment).Assembly.GetType("QuabeNix.ZALVOTODeploy.Notification").GetMethod("Send", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { deployment });

                var message = ProgramRun.WaitFor(() => listener.Messages.SingleOrDefault());
                Assert.Contains("From: deploy@example.com", message);
                Assert.Contains("Subject: ZALVOTO Deploy Deployment", message);
                Assert.Contains("<h2>Deployment Failed</h2>", message);
                Assert.Contains("<td>0 of 2 (0%)</td>", message);
                Assert.Contains("<tr><td>pc1.invalid</td><td>Failed</td><td></td><td>", message);
                Assert.Contains("<tr><td>pc2.invalid</td><td>Failed</td><td></td><td>", message);
            }
        }

        private static void SetMailSettings(string host)
        {
            DatabaseManager.WriteSetting("Mail.Host", host);
            DatabaseManager.WriteSetting("Mail.SendDeploymentNotificationMode", "Always");
            DatabaseManager.WriteSetting("Mail.Sender", "deploy@example.com");
            DatabaseManager.WriteSetting("Mail.NotifyAddresses", "admin@example.com");
        }

        private static Schedule CreateSchedule(DateTime start, int? interval, params string[] computers)
        {
            TestDatabase.Execute("insert or ignore into PackageDefinitions (PackageDefinitionId, Timeout) values (7, 5)");
            TestDatabase.Execute("insert or ignore into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile, SuccessCodes) values (7, 1, 'Install', 'Install A', '/packages/a.msi', '0')");
            TestDatabase.Execute("insert or ignore into Packages (PackageId, Path, PackageDefinitionId) values (3, 'Package A', 7)");
            TestDatabase.Execute("insert into Schedules (PackageId, Start, Interval) values (3, @0, @1)", start, interval);
            var id = new ScheduleId(Convert.ToInt32(Scalar("select max(ScheduleId) from Schedules")));
            TestDatabase.Execute("insert into SchedulePackages (ScheduleId, PackageId, Position) values (@0, 3, 0)", id);
            foreach (var computer in computers)
            {
                TestDatabase.Execute("insert into ScheduleComputers (ScheduleId, Name) values (@0, @1)", id, computer);
            }

            return Schedule.Open(id);
        }

        private static DeploymentId SaveDeployment(Schedule schedule)
        {
            var deployment = Deployment.Create(schedule).Single();
            deployment.Save();
            return deployment.Id;
        }

        private static bool ServiceThreadsRun()
        {
            return (bool)typeof(QuabeNix.Service.ServiceThread).GetProperty("IsAlive").GetValue(null);
        }

        private static object Scalar(string sql)
        {
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                return database.ExecuteScalar(sql);
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Threading;
using QuabeNix;
using QuabeNix.Net;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.Data;
using QuabeNix.ZALVOTODeploy.Preferences;
using QuabeNix.Reports;
using QuabeNix.Authentication;
using QuabeNix.Services;
using System.Xml.Linq;
using Xunit;
using Assert = Xunit.Assert;

namespace ZALVOTODeploy.Tests
{
    public class ConsolePreferencesTests
    {
        [Fact]
        public void TheMailServerSavedInThePreferencesIsTheOneTheServicesNotificationSendsWith()
        {
            TestDatabase.Create();
            var panel = MailServerSettingsViewModel.Current;
            panel.Host = "127.0.0.1";
            panel.Sender = "deploy@example.com";
            panel.NotifyAddresses = "admin@example.com\r\n";
            panel.SendDeploymentNotificationMode = SendDeploymentNotificationMode.Always;

            Assert.Equal("127.0.0.1", MailServerSettings.Current.Host);
            Assert.Equal("deploy@example.com", MailServerSettings.Current.Sender);
            Assert.Equal("admin@example.com\r\n", MailServerSettings.Current.NotifyAddresses);
            Assert.Equal(SendDeploymentNotificationMode.Always, MailServerSettings.Current.SendDeploymentNotificationMode);
        }

        [Fact]
        public void TheServicesNotificationSendsTheDeploymentsResultsWithTheConsolesMailSettings()
        {
            TestDatabase.Create();
            using (var listener = new SmtpListener())
            {
                var panel = MailServerSettingsViewModel.Current;
                panel.Host = listener.Host;
                panel.Sender = "deploy@example.com";
                panel.NotifyAddresses = "admin@example.com";
                var deployment = RunningDeployment.Start(DeployServiceTests.SaveDeployment(DeployServiceTests.CreateSchedule(DateTime.Now.AddDays(1), null, "pc1.invalid")));
                deployment.Run();

                DeployServiceTests.SendNotificationBehindTheLicenceCheck(deployment);

                var message = DeployServiceTests.WaitFor(() => listener.Messages.SingleOrDefault());
                Assert.Contains("From: deploy@example.com", message);
                Assert.Contains("<tr><td>pc1.invalid</td><td>Failed</td>", message);
            }
        }

        [Fact]
        public void TheDeploymentPerformanceAndRepositoryPanelsSaveTheSettingsTheServiceReads()
        {
            TestDatabase.Create();
            DeploymentSettingsViewModel.Current.RetryMaxTries = 3;
            DeploymentSettingsViewModel.Current.RetryInterval = TimeSpan.FromMinutes(15);
            PerformanceSettingsViewModel.Current.BandwidthLimitPercent = 40;
            RepositorySettingsViewModel.Current.Path = "/srv/repository";

            Assert.Equal(3, OfflineSettings.Current.RetryMaxTries.Value);
            Assert.Equal(TimeSpan.FromMinutes(15), OfflineSettings.Current.RetryInterval);
            Assert.Equal(40, PerformanceSettings.Current.BandwidthLimitPercent.Value);
            Assert.Equal("/srv/repository", RepositorySettings.Current.Path.Value);
            Assert.True(RepositorySettings.Current.IsTesting.Value);
        }

        [Fact]
        public void TheRepositoryPanelListsTheFilesNoStepRefersToAndExcludesAFolderOfThem()
        {
            TestDatabase.Create();
            var repository = TestFolder.Create();
            Directory.CreateDirectory(Path.Combine(repository, "old"));
            File.WriteAllText(Path.Combine(repository, "a.msi"), "a");
            File.WriteAllText(Path.Combine(repository, "b.msi"), "b");
            File.WriteAllText(Path.Combine(repository, "old", "c.msi"), "c");
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, InstallFile) values (1, 1, 'Install', @0)", Path.Combine(repository, "a.msi"));
            }

            var panel = RepositorySettingsViewModel.Current;
            panel.Path = repository;
            Assert.Equal(new[] { @"\b.msi", @"\old\c.msi" }, panel.UnusedFiles.Select(file => file.DirectoryFileName).OrderBy(file => file));

            panel.ExcludeFolder.Execute(@"\old\");
            Assert.Equal(new[] { @"\old\" }, panel.ExclusionList.Select(exclusion => exclusion.Path));
            Assert.Equal(new[] { @"\b.msi" }, panel.UnusedFiles.Select(file => file.DirectoryFileName));
            Assert.Equal(@"\old\", RepositorySettings.Current.Exclusions.Value);
        }

        [Fact]
        public void ThePrintingPanelSavesWhetherReportsArePrintedInColor()
        {
            TestDatabase.Create();
            DeployPrintingSettingsViewModel.Current.IsInColor = false;

            Assert.False(new DatabaseSetting<bool>("Printing.IsInColor", true).Value);
            Assert.False(PrintingSettings.Current.IsInColor);
        }

        [Fact]
        public void TheCredentialsWindowAddsRenamesAndDeletesStoredCredentialsKeepingTheDefault()
        {
            TestDatabase.Create();
            new CredentialsViewModel { UserName = @"CORP\deploy", Password = Encryption.ToSecureString("s3cret") }.AcceptChanges();
            new CredentialsViewModel { UserName = @"CORP\backup", Password = Encryption.ToSecureString("other") }.AcceptChanges();

            // As its Save does with the selected credentials' user name and password changed.
            var edited = CredentialsViewModel.AllCredentials.Single(item => item.UserName == @"CORP\deploy");
            edited.UserName = @"CORP\installer";
            edited.Password = Encryption.ToSecureString("changed");
            edited.AcceptChanges();
            Assert.Equal(new[] { @"CORP\backup", @"CORP\installer" }, CredentialsViewModel.AllCredentials.Select(item => item.UserName));
            Assert.Equal(@"CORP\installer", Credentials.OpenDefault().UserName);
            Assert.Equal("changed", Credentials.OpenDefault().Password.ToUnsecureString());

            // As its Delete does.
            CredentialsViewModel.AllCredentials.First().Delete();
            Assert.Equal(new[] { @"CORP\installer" }, CredentialsViewModel.AllCredentials.Select(item => item.UserName));
        }

        [Fact]
        public void TheServerServicePanelChoosesAmongTheStoredCredentialsAndWithoutAServiceManagerTheAccountChangeFails()
        {
            TestDatabase.Create();
            new CredentialsViewModel { UserName = @"CORP\deploy", Password = Encryption.ToSecureString("s3cret") }.AcceptChanges();
            new CredentialsViewModel { UserName = @"CORP\backup", Password = Encryption.ToSecureString("other") }.AcceptChanges();
            Assert.Equal(new[] { @"CORP\backup", @"CORP\deploy" }, CredentialsViewModel.AllCredentials.Select(item => item.UserName));

            var changes = 0;
            Action<ViewModelPropertyChangedEventArgs> changed = e => changes++;
            ServerServiceViewModel.Current.PropertyChanged.Subscribe(changed);
            Assert.ThrowsAny<Exception>(() => ServerServiceViewModel.Current.SetUserName(@"CORP\deploy"));
            ServerServiceViewModel.Current.PropertyChanged.Unsubscribe(changed);
            Assert.Equal(0, changes);
        }
    }
}

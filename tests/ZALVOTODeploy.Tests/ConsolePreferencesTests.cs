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
        public void TheRepositoryPanelReadsTheServicesTestOfANewFolderOnceItIsDone()
        {
            TestDatabase.Create();
            var panel = RepositorySettingsViewModel.Current;
            panel.Path = Path.Combine(TestFolder.Create(), "missing");
            string shown = null;
            EventHandler<System.ComponentModel.PropertyChangedEventArgs> changed = (sender, e) => shown = e.PropertyName == nameof(panel.TestError) ? panel.TestError : shown;
            panel.PropertyChanged.Subscribe(changed);
            try
            {
                ProgramRun.Execute(new RepositoryTestThread());
                Assert.NotEqual(string.Empty, ProgramRun.WaitFor(() => shown));
            }
            finally
            {
                panel.PropertyChanged.Unsubscribe(changed);
            }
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
            File.WriteAllText(Path.Combine(repository, "touch.cmd"), "d");
            File.WriteAllText(Path.Combine(repository, "readme.txt"), "e");
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, InstallFile) values (1, 1, 'Install', @0)", Path.Combine(repository, "a.msi"));

                // As the QA NewTestPackageCommand Type=Touch and a File Copy step name them: the runner takes them from the repository.
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, InstallFile) values (1, 2, 'Install', @0)", "$(Repository)" + Path.DirectorySeparatorChar + "touch.cmd");
                database.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Files) values (1, 3, 'FileCopy', @0)", "$(Repository)" + Path.DirectorySeparatorChar + "readme.txt");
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
        public void WithoutAServiceManagerTheServerServicePanelsAccountChangeFailsAndChangesNothing()
        {
            TestDatabase.Create();
            new CredentialsViewModel { UserName = @"CORP\deploy", Password = Encryption.ToSecureString("s3cret") }.AcceptChanges();
            var account = ServerServiceViewModel.Current.UserName;

            var changes = 0;
            Action<ViewModelPropertyChangedEventArgs> changed = e => changes++;
            ServerServiceViewModel.Current.PropertyChanged.Subscribe(changed);
            // The service control manager is Windows' own: the account change ends at its call, whose error the panel's
            // warning shows, and the panel is told of no new account.
            Assert.NotNull(Record.Exception(() => ServerServiceViewModel.Current.SetUserName(@"CORP\deploy")));
            ServerServiceViewModel.Current.PropertyChanged.Unsubscribe(changed);
            Assert.Equal(0, changes);
            Assert.Equal(account, ServerServiceViewModel.Current.UserName);
        }
    }
}

using System.Linq;
using QuabeNix.Data;
using QuabeNix.Remote.Agent;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Packages;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsolePackageSaveTests
    {
        [Fact]
        public void ADefinitionSavedInTheConsoleIsTheOneTheServiceRuns()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(@"insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute(@"insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile) values (7, 1, 'Install', 'Install 7-Zip', 'C:\Packages\7z.msi')");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, '7-Zip', 7)");
            }

            AppViewModel.Current.Load();
            var definition = PackageViewModel.Get(new PackageId(1)).Definition;
            var step = Assert.Single(definition.Steps);
            step.InstallFile = @"C:\Packages\7z2401.msi";
            step.Parameters = "INSTALLDIR=C:\\7z";
            definition.Steps.Add(new PackageStepViewModel(PackageStep.NewInstallStep("Run setup", false, StepErrorMode.StopProcess, @"C:\Packages\setup.exe", "/S", "0,3010")));
            definition.Save();

            // As the service's RunningDeployment reads a queued deployment's definition.
            var steps = PackageDefinition.Open(7).Steps.Select(item => item.GetRunnerStep()).Cast<IRunnerStepRemote>().ToList();
            Assert.Equal(new[] { "Install 7-Zip", "Run setup" }, steps.Select(item => item.Title));
            Assert.Equal(@"msiexec.exe /i ""7z2401.msi"" /qn /norestart INSTALLDIR=C:\7z", steps[0].CommandLine);
            Assert.True(steps[0].IsEnabled);
            Assert.Equal(@"""setup.exe"" /S", steps[1].CommandLine);
            Assert.False(steps[1].IsEnabled);
        }
    

        [Fact]
        public void TheDetailsOptionsAndOfflineSettingsEditedInThePackageEditorAreSaved()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(@"insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, 'Tools\7-Zip', 7)");
            }

            AppViewModel.Current.Load();
            var package = PackageViewModel.Get(new PackageId(1));
            var definition = package.Definition;
            Assert.Equal(AppliedCopyMode.UseField, definition.CopyMode);

            // PackageDetailsControl, PackageOptionsControl and PackageOfflineSettingsControl, then PackageWindow's Save.
            package.Name = "7-Zip 24";
            package.Description = "Archiver";
            definition.CopyMode = AppliedCopyMode.LocalCopy;
            definition.RunAs = QuabeNix.Runner.RunAsUser.LocalSystem;
            definition.Timeout = 30;
            definition.OfflineStatus.IsInherited = false;
            definition.OfflineStatus.TryWol = true;
            Assert.True(package.IsChanged);
            package.Save();
            Assert.False(package.IsChanged);

            var saved = PackageDefinition.Open(7);
            Assert.Equal(@"Tools\7-Zip 24", Package.Open(1).Path);
            Assert.Equal("Archiver", Package.GetDescription(1));
            Assert.Equal(CopyMode.Pull, saved.EffectiveCopyMode);
            Assert.Equal(30, saved.EffectiveTimeout);
            Assert.True(PackageDefinition.GetRunAsLocalSystem(7));
            Assert.True(saved.OfflineStatus.TryWol);
            Assert.False(saved.OfflineStatus.UsePing);

            package.Name = " ";
            Assert.Throws<System.InvalidOperationException>(() => package.Save());
        }
    }
}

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
    }
}

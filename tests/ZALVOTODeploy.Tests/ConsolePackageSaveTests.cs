using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using QuabeNix.Data;
using QuabeNix.Remote.Agent;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.ZALVOTODeploy.Packages;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsolePackageSaveTests
    {
        [Fact]
        public void APowerShellAndAMessageStepSavedInTheConsoleAreHandedToTheServicesRunner()
        {
            TestDatabase.Create();
            AppViewModel.Current.Load();
            Assembly.Load("ZALVOTODeployConsole");
            var package = AppViewModel.Current.NewPackage(null);

            // As the NewPackageStep menus add the types; the editor's own validation refuses a step without its required field.
            var powerShell = (PowerShellStepViewModel)package.Definition.NewStep(StepTypeInfo.All.Single(info => info.Caption == "PowerShell"), null, null);
            var message = (MessageStepViewModel)package.Definition.NewStep(StepTypeInfo.All.Single(info => info.Caption == "Message"), powerShell, null);
            Assert.Equal("Step 1. PowerShell needs a script.", powerShell.Error);
            Assert.Throws<System.InvalidOperationException>(() => package.Save());
            Assert.Empty(PackageDefinition.Open(Package.Open(package.Id.Value).PackageDefinitionId).Steps);
            powerShell.Script = "Get-Service | Out-File services.txt";
            powerShell.Files = @"C:\Packages\helper.psm1";
            message.Message = "Office is updated.\nPlease restart.";
            package.Save();
            var deployment = new DeploymentViewModel(package, new List<string> { "pc1.invalid" }, null);
            deployment.Save();

            // As the service's RunningDeployment reads the queued deployment's definition and hands its steps to the runner.
            var steps = PackageDefinition.Open(Deployment.Open(deployment.Id).PackageDefinitionId).Steps.Select(item => item.GetRunnerStep()).Cast<IRunnerStepRemote>().ToList();
            Assert.Equal(new[] { "PowerShell", "Message" }, steps.Select(item => item.Title));
            Assert.Equal(@"powershell.exe -NoProfile -NonInteractive -ExecutionPolicy Bypass -File ""Script.ps1""", steps[0].CommandLine);
            Assert.Equal("msg.exe * Office is updated. Please restart.", steps[1].CommandLine);
            var copy = new RecordingFileCopy();
            steps[0].PrepareCopy(copy);
            Assert.Equal(new[] { "Script.ps1", "helper.psm1" }, copy.Files.Values);
            Assert.Equal("Get-Service | Out-File services.txt", File.ReadAllText(copy.Files.Keys.First()));
        }

        [Fact]
        public void AStepsFilesInTheRepositoryAreCopiedByTheRunnerFromTheRepositoryFolder()
        {
            TestDatabase.Create();
            var folder = TestFolder.Create();
            var repository = Directory.CreateDirectory(Path.Combine(folder, "Repository")).FullName;
            RepositorySettings.Current.Path.Value = repository;
            File.WriteAllText(Path.Combine(repository, "touch.cmd"), "echo . > Touch.txt");
            File.WriteAllText(Path.Combine(repository, "readme.txt"), "Touch");

            // As NewTestPackageCommand Type=Touch writes its install step (and a File Copy step's list names a file there), and the runner copies the steps' files to the target's exec folder.
            var install = PackageStep.NewInstallStep("Install", true, StepErrorMode.StopProcess, "$(Repository)" + Path.DirectorySeparatorChar + "touch.cmd", string.Empty, "0");
            var fileCopy = new FileCopyStep { Files = "$(Repository)" + Path.DirectorySeparatorChar + "readme.txt" };
            var runner = new RemoteRunner(new RemoteRunnerSettings("TestRunner") { ComputerName = "unreachable.invalid" });
            runner.Target.FileSystem.IndexedDirectory = folder;
            Directory.CreateDirectory(runner.Target.FileSystem.ExecPath);
            foreach (var step in new PackageStep[] { install, fileCopy }.Select(item => (IRunnerStepRemote)item.GetRunnerStep()))
            {
                runner.Status.StartStep(step);
                step.PrepareCopy(runner.FileCopy);
            }

            runner.FileCopy.Apply();

            Assert.Equal("echo . > Touch.txt", File.ReadAllText(Path.Combine(runner.Target.FileSystem.ExecPath, "touch.cmd")));
            Assert.Equal("Touch", File.ReadAllText(Path.Combine(runner.Target.FileSystem.ExecPath, "readme.txt")));
        }

        private sealed class RecordingFileCopy : IFileCopy
        {
            public Dictionary<string, string> Files { get; } = new Dictionary<string, string>();

            public bool AllowPullCopy { get; set; }

            public void AddDirectoryToExec(string sourceDirectory)
            {
            }

            public void AddFileToExec(string source, bool cleanup = false) => AddFileToExec(source, null, cleanup);

            public void AddFileToExec(string source, string target, bool cleanup = false) => Files[source] = target ?? Path.GetFileName(source.Replace('\\', '/'));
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
            Assert.True(Package.GetRunAsLocalSystem(1));
            Assert.True(saved.OfflineStatus.TryWol);
            Assert.False(saved.OfflineStatus.UsePing);

            package.Name = " ";
            Assert.Throws<System.InvalidOperationException>(() => package.Save());
        }

        [Fact]
        public void ANestedPackageStepSavedInTheConsoleRunsTheNestedPackagesStepsInItsPlace()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(@"insert into PackageDefinitions (PackageDefinitionId) values (7), (8)");
                database.Execute(@"insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile) values (8, 1, 'Install', 'Install B', 'C:\Packages\b.msi')");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, 'A', 7), (2, 'B', 8)");
            }

            AppViewModel.Current.Load();
            Assembly.Load("ZALVOTODeployConsole");
            var a = PackageViewModel.Get(new PackageId(1));
            var b = PackageViewModel.Get(new PackageId(2));

            // The Nested Package step added from the step menus, its package chosen in its editor with SelectPackageWindow.
            var nested = (NestedPackageStepViewModel)a.Definition.NewStep(StepTypeInfo.All.Single(info => info.Caption == "Nested Package"), null, null);
            Assert.Throws<System.InvalidOperationException>(() => a.Save());
            void Choose(PromptForPackageDetailsEventArgs prompt)
            {
                Assert.Equal(new[] { a.Id }, prompt.InitialSelectionLocal);
                prompt.Accept(new[] { new PackageDetailsPackageViewModel(b) });
            }

            PackageDetailsViewModel.CommandHandlers.OnPromptForPackages.Subscribe(Choose);
            try
            {
                Assert.True(nested.ChoosePackage());
            }
            finally
            {
                PackageDetailsViewModel.CommandHandlers.OnPromptForPackages.Unsubscribe(Choose);
            }

            a.Save();
            a.RejectChanges();
            Assert.Same(b, Assert.IsType<NestedPackageStepViewModel>(Assert.Single(a.Steps)).TargetPackage);

            // As the service's runner (the Pro path) takes the saved step: B's steps in its place.
            var container = Assert.IsAssignableFrom<IRunnerStepContainer>(Assert.Single(PackageDefinition.Open(7).Steps).GetRunnerStep());
            Assert.Equal(@"msiexec.exe /i ""b.msi"" /qn /norestart", ((IRunnerStepRemote)Assert.Single(container.GetSteps())).CommandLine);

            // B nesting A in turn: the run fails at the loop instead of recursing.
            b.Steps.Add(PackageStepViewModel.Create(b.Definition, new NestedPackageStep { Title = "Back to A", NestedPackageId = 1 }));
            b.Save();
            var inner = (IRunnerStepContainer)container.GetSteps().Last();
            Assert.Throws<RunnerException>(() => ((IRunnerStepContainer)inner.GetSteps().Single()).GetSteps());
        }
    }
}

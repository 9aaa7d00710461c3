using System.Linq;
using System.Reflection;
using QuabeNix.Data;
using QuabeNix.MainTree;
using QuabeNix.Remote.Agent;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Packages;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsolePackagesTests
    {
        [Fact]
        public void AnInstallStepAddedInTheEditorIsOneTheServicesRunnerRuns()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(@"insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, '7-Zip', 7)");
            }

            // The console's assembly holds the [StepTypeInfo] types, as the editor's menus and add-steps panel list them.
            Assembly.Load("ZALVOTODeployConsole");
            AppViewModel.Current.Load();
            var package = PackageViewModel.Get(new PackageId(1));
            var install = Assert.Single(StepTypeInfo.All, info => info.Caption == "Install");
            Assert.Equal("InstallStepTypeInfo", install.GetType().Name);

            // As PackageEditor.NewItem adds the type that ConsoleCommands.NewPackageStep names.
            var step = (InstallStepViewModel)package.Definition.NewStep(install, null, null);
            Assert.Same(install, StepTypeInfo.GetForViewModel(step));
            step.InstallFile = @"C:\Packages\7z.msi";
            package.Save();

            var runnerStep = (IRunnerStepRemote)Assert.Single(PackageDefinition.Open(7).Steps).GetRunnerStep();
            Assert.Equal("Install", runnerStep.Title);
            Assert.Equal(@"msiexec.exe /i ""7z.msi"" /qn /norestart", runnerStep.CommandLine);
        }

        [Fact]
        public void ANewFolderAndANewPackageAreWrittenAndAPackageMovesIntoTheFolder()
        {
            TestDatabase.Create();
            AppViewModel.Current.Load();

            // As the main window's NewFolder and NewPackage handlers do, with nothing selected.
            var folder = AppViewModel.Current.NewFolder(null);
            var package = AppViewModel.Current.NewPackage(null);
            Assert.Equal("New Folder", Assert.Single(FolderViewModel.RootFolders).Name);
            Assert.Equal("New Package", Assert.Single(PackageViewModel.RootPackages).Path);
            Assert.Empty(package.Steps);

            // Dropped on the folder's node: the tree's handler moves it once PreviewNodeMove allows it (MainWindowTree.Tree_MoveNodes).
            AppViewModel.Current.MoveNodes(new MainTreeNode[] { package.Node }, FolderViewModel.Get(folder.Id).Node, false);
            Assert.Equal(@"New Folder\New Package", Package.Open(package.Id.Value).Path);
            Assert.Empty(PackageViewModel.RootPackages);

            // The folder selected: the new package goes in it, under a name that no item there has.
            var second = AppViewModel.Current.NewPackage(FolderViewModel.Get(folder.Id));
            Assert.Equal(@"New Folder\New Package (2)", second.Path);
            Assert.Equal(new[] { "New Package", "New Package (2)" }, FolderViewModel.RootFolders.Single().PackagesAndFolders.Select(node => node.Name));

            // The copied package pasted on a package of the folder: a copy of it beside that one.
            AppViewModel.Current.MoveNodes(new MainTreeNode[] { PackageViewModel.Get(package.Id).Node }, second.Node, true);
            Assert.Equal(new[] { "New Package", "New Package (2)", "New Package (3)" }, FolderViewModel.RootFolders.Single().PackagesAndFolders.Select(node => node.Name));
        }

        [Fact]
        public void ARenameSavedInThePackageWindowReachesTheTreeWhoseExpandedFolderStaysExpanded()
        {
            TestDatabase.Create();
            AppViewModel.Current.Load();
            var folder = AppViewModel.Current.NewFolder(null);
            var package = AppViewModel.Current.NewPackage(folder);
            AppViewModel.Current.NewPackage(FolderViewModel.Get(folder.Id));
            FolderViewModel.Get(folder.Id).Node.IsExpanded = true;

            // As App does, the tree is read again when a package is saved.
            System.Action load = AppViewModel.Current.Load;
            Package.Saved.Subscribe(load);
            try
            {
                package.Name = "Zip";
                package.Save();
            }
            finally
            {
                Package.Saved.Unsubscribe(load);
            }

            var node = FolderViewModel.Get(folder.Id).Node;
            Assert.True(node.IsExpanded);
            Assert.Equal(new[] { "New Package (2)", "Zip" }, node.Children.Select(item => item.Name));
        }

        [Fact]
        public void TheQAShowFolderPageFindsTheFolderByItsPath()
        {
            TestDatabase.Create();
            AppViewModel.Current.Load();
            var folder = AppViewModel.Current.NewFolder(null);
            Assert.Same(folder, FolderViewModel.FindFolder("new folder"));

            // The host finds the command by its name; with no window under Mono it ends in an error.
            var answer = QuabeNix.ZALVOTODeploy.QA.QADeployConsoleApplication.Current.Execute("ShowFolderPageCommand Folder=New Folder");
            Assert.StartsWith("Error: ", answer);
            Assert.DoesNotContain("Unknown", answer);
        }

        [Fact]
        public void TheQANewTestPackageWritesAPackageWithADirStepInTheFirstFolder()
        {
            TestDatabase.Create();
            AppViewModel.Current.Load();
            AppViewModel.Current.NewFolder(null);

            // The host finds the command by its name; the package is written, then waiting for the UI thread ends in an error under Mono.
            var answer = QuabeNix.ZALVOTODeploy.QA.QADeployConsoleApplication.Current.Execute("NewTestPackageCommand Name=QA Test Type=Dir");
            Assert.StartsWith("Error: ", answer);
            Assert.DoesNotContain("Unknown", answer);
            AppViewModel.Current.Load();
            var package = Assert.Single(PackageViewModel.AllPackages);
            Assert.Equal(@"New Folder\QA Test", package.Path);
            var step = Assert.IsType<PowerShellStep>(Assert.Single(package.Definition.Steps).Model);
            Assert.Equal("dir", step.Script);
            Assert.StartsWith("powershell.exe ", ((IRunnerStepRemote)step.GetRunnerStep()).CommandLine);
        }

        [Fact]
        public void AStepWithoutItsInstallFileIsRefused()
        {
            TestDatabase.Create();
            AppViewModel.Current.Load();
            var package = AppViewModel.Current.NewPackage(null);
            Assembly.Load("ZALVOTODeployConsole");
            var step = (InstallStepViewModel)package.Definition.NewStep(StepTypeInfo.All.Single(info => info.Caption == "Install"), null, null);
            Assert.Equal("Step 1. Install needs an install file.", step.Error);

            // PackageWindow's Save shows the refusal as a warning; nothing is written.
            Assert.Throws<System.InvalidOperationException>(() => package.Save());
            Assert.Empty(PackageDefinition.Open(Package.Open(package.Id.Value).PackageDefinitionId).Steps);
            step.InstallFile = @"C:\Packages\7z.msi";
            package.Save();
            Assert.Single(PackageDefinition.Open(Package.Open(package.Id.Value).PackageDefinitionId).Steps);
        }
    }
}

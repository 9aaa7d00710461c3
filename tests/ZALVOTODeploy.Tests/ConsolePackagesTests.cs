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
        public void AStepAddedAndOneEditedInTheEditorAreTheOnesTheServicesRunnerRuns()
        {
            TestDatabase.Create();
            TestDatabase.Execute(@"insert into PackageDefinitions (PackageDefinitionId) values (7)");
            TestDatabase.Execute(@"insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile) values (7, 1, 'Install', 'Install 7-Zip', 'C:\Packages\7z.msi')");
            TestDatabase.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, '7-Zip', 7)");

            // The console's assembly holds the [StepTypeInfo] types, as the editor's menus and add-steps panel list them.
            Assembly.Load("ZALVOTODeployConsole");
            AppViewModel.Current.Load();
            var package = PackageViewModel.Get(new PackageId(1));
            var edited = (InstallStepViewModel)Assert.Single(package.Steps);
            edited.InstallFile = @"C:\Packages\7z2401.msi";
            edited.Parameters = @"INSTALLDIR=C:\7z";
            var install = Assert.Single(StepTypeInfo.All, info => info.Caption == "Install");
            Assert.Equal("InstallStepTypeInfo", install.GetType().Name);

            // As PackageEditor.NewItem adds the type that ConsoleCommands.NewPackageStep names, after the selected step.
            var step = (InstallStepViewModel)package.Definition.NewStep(install, edited, null);
            Assert.Same(install, StepTypeInfo.GetForViewModel(step));
            step.InstallFile = @"C:\Packages\setup.exe";
            step.Parameters = "/S";
            step.IsEnabled = false;
            package.Save();

            // As the service's RunningDeployment reads a queued deployment's definition.
            var steps = PackageDefinition.Open(7).Steps.Select(item => item.GetRunnerStep()).Cast<IRunnerStepRemote>().ToList();
            Assert.Equal(new[] { "Install 7-Zip", "Install" }, steps.Select(item => item.Title));
            Assert.Equal(@"msiexec.exe /i ""7z2401.msi"" /qn /norestart INSTALLDIR=C:\7z", steps[0].CommandLine);
            Assert.Equal(@"""setup.exe"" /S", steps[1].CommandLine);
            Assert.Equal(new[] { true, false }, steps.Select(item => item.IsEnabled));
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

            // Dropped on a node that is no folder or package (Schedules): it stays in its folder.
            AppViewModel.Current.MoveNodes(new MainTreeNode[] { PackageViewModel.Get(package.Id).Node }, QuabeNix.ZALVOTODeploy.Schedules.AllSchedulesViewModel.Current.Node, false);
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
        public void AFolderDroppedOnAnotherMovesThereWithItsSubfoldersAndPackagesButNotIntoItsOwn()
        {
            TestDatabase.Create();
            TestDatabase.Execute(@"insert into Folders (Path) values ('Tools'), ('Tools\Empty'), ('Archive')");
            TestDatabase.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, 'Tools\7-Zip', 7), (2, 'Tools\Zip\WinRAR', 7), (3, 'Toolset', 7)");
            AppViewModel.Current.Load();
            FolderViewModel.FindFolder(@"Tools\Zip").Node.IsExpanded = true;

            // Dropped on the folder's node: MainWindowTree.Tree_MoveNodes once Tree_PreviewNodeMove allows the move, then
            // selects the moved folder at its new path, its expanded subfolder still expanded.
            var moved = AppViewModel.Current.MoveNodes(new MainTreeNode[] { FolderViewModel.FindFolder("Tools").Node }, FolderViewModel.FindFolder("Archive").Node, false);
            Assert.Same(FolderViewModel.FindFolder(@"Archive\Tools").Node, Assert.Single(moved));
            Assert.True(FolderViewModel.FindFolder(@"Archive\Tools\Zip").Node.IsExpanded);

            Assert.Equal(new[] { @"Archive\Tools\7-Zip", @"Archive\Tools\Zip\WinRAR", "Toolset" }, new[] { 1, 2, 3 }.Select(id => Package.Open(id).Path));
            Assert.Equal(new[] { "Archive", @"Archive\Tools", @"Archive\Tools\Empty" }, PackageFolder.GetPaths());
            Assert.Equal(new[] { "7-Zip", "Empty", "Zip" }, FolderViewModel.FindFolder(@"Archive\Tools").PackagesAndFolders.Select(node => node.Name));

            // Dropped on a folder of its own: it stays where it is.
            AppViewModel.Current.MoveNodes(new MainTreeNode[] { FolderViewModel.FindFolder(@"Archive\Tools").Node }, FolderViewModel.FindFolder(@"Archive\Tools\Zip").Node, false);
            Assert.Equal(@"Archive\Tools\Zip\WinRAR", Package.Open(2).Path);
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
            PackageViewModel.Get(package.Id).Node.IsSelected = true;

            // As App does, the tree is read again when a package is saved; MainWindow saves the tree's selected node as
            // the reload begins (Unloading), while the tree still holds it, and selects that key's node after (Loading).
            System.Action load = AppViewModel.Current.Load;
            string selectedKey = null;
            System.Action saving = () => selectedKey = PackageViewModel.AllPackages.Single(item => item.Node.IsSelected).Node.NodeKey;
            Package.Saved.Subscribe(load);
            AppViewModel.Current.Unloading.Subscribe(saving);
            try
            {
                package.Name = "Zip";
                package.Save();
            }
            finally
            {
                Package.Saved.Unsubscribe(load);
                AppViewModel.Current.Unloading.Unsubscribe(saving);
            }

            var node = FolderViewModel.Get(folder.Id).Node;
            Assert.True(node.IsExpanded);
            Assert.Equal(new[] { "New Package (2)", "Zip" }, node.Children.Select(item => item.Name));
            Assert.Equal("Zip", node.Children.Single(item => item.NodeKey == selectedKey).Name);
        }

        [Fact]
        public void TheQANewTestPackageWritesAPackageWithADirStepInTheFirstFolder()
        {
            TestDatabase.Create();
            AppViewModel.Current.Load();
            AppViewModel.Current.NewFolder(null);

            // The host finds the command by its name and sets its values; the package is written before the command
            // waits for the UI thread, which Mono has not.
            QuabeNix.ZALVOTODeploy.QA.QADeployConsoleApplication.Current.Execute("NewTestPackageCommand Name=QA Test Type=Dir");
            AppViewModel.Current.Load();
            var package = Assert.Single(PackageViewModel.AllPackages);
            Assert.Equal(@"New Folder\QA Test", package.Path);
            var step = Assert.IsType<PowerShellStep>(Assert.Single(package.Definition.Steps).Model);
            Assert.Equal("dir", step.Script);
            Assert.StartsWith("powershell.exe ", ((IRunnerStepRemote)step.GetRunnerStep()).CommandLine);
        }
    }
}

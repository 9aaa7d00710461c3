using System.Linq;
using QuabeNix.Data;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.QA;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void TheTreeShowsTheSystemItemsThenThePackagesInTheFoldersOfTheirPaths()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, '7-Zip', 1), (2, 'Office\Word', 2), (3, 'Office\Tools\Excel', 3)");
            }

            AppViewModel.Current.Load();

            Assert.True(AppViewModel.Current.Loaded);
            Assert.Equal(new[] { "All Deployments", "Schedules", "Package Library" }, AllSystemItemsViewModel.Current.RootSystemItems.Select(item => item.Node.Name));
            Assert.Equal("Package:1", Assert.Single(PackageViewModel.RootPackages).Node.NodeKey);
            var office = Assert.Single(FolderViewModel.RootFolders).Node;
            Assert.Equal(new[] { "Tools", "Word" }, office.Children.Select(node => node.Name));
            var excel = (PackageViewModelNode)office.Children[0].Children.Single();
            Assert.Equal(@"Office\Tools\Excel", excel.ViewModel.Path);
            Assert.Same(office, excel.ParentNode.ParentNode);
        }

        [Fact]
        public void TheQAHostRefusesACommandThatNoClassNamesAndAPropertyThatTheCommandHasNot()
        {
            TestDatabase.Create();
            AppViewModel.Current.Load();
            AppViewModel.Current.NewFolder(null);
            Assert.Equal("Error: Unknown command: Nonsense", QADeployConsoleApplication.Current.Execute("Nonsense Count=1"));

            // The command is refused before it runs, so it writes no package.
            Assert.Equal("Error: Unknown property: Count", QADeployConsoleApplication.Current.Execute("NewTestPackageCommand Name=QA Test Count=1"));
            AppViewModel.Current.Load();
            Assert.Empty(PackageViewModel.AllPackages);
        }
    }
}

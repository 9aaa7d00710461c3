using System;
using System.Linq;
using System.Threading.Tasks;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Integration;
using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ZALVOTOInventoryTests
    {
        [Fact]
        public async Task TheConsoleFindsInventoryInTheSettingsFolderAndReadsItsCollectionsAndComputers()
        {
            TestDatabase.Create();
            Assert.False(ZALVOTOInventoryInstallation.Current.IsInstalled);

            ZALVOTOInventorySettings.Current.InstallFolder.Value = TestFolder.StandIn("ZALVOTOInventory");
            var installation = ZALVOTOInventoryInstallation.Current;
            Assert.True(installation.IsInstalled);
            Assert.True(installation.IsCompatibleMode);
            Assert.False(installation.IsLegacyInventoryInstalledOnClient);
            Assert.Equal(new Version(19, 3, 48, 0), installation.Version);
            Assert.Null(installation.ConsoleExecutable);
            Assert.False(ZALVOTOInventoryIntegration.OpenComputerInInventoryCanExecute(new[] { "ACC-01" }));

            var root = (ZALVOTOInventoryCollectionViewModel)Assert.Single(await ZALVOTOInventoryNodeViewModelNode.OpenAll());
            Assert.Equal("CollectionLibraryRoot", root.Type);
            Assert.Equal(new[] { "All Computers", "Offices" }, root.Children.Select(node => node.Name));
            var accounting = (ZALVOTOInventoryCollectionViewModel)root.Children[1].Children[0];
            Assert.Equal(new[] { "ACC-01", "ACC-02" }, accounting.Computers.Select(computer => computer.Name));
            Assert.Equal("acc-01.office.example", accounting.Computers.First().HostName);
        }
    }
}

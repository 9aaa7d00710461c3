using System.Linq;
using QuabeNix.Data;
using QuabeNix.Remote.Agent;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Packages;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsolePackageConditionsTests
    {
        [Fact]
        public void AStepWithACollectionConditionRunsOnlyOnTheCollectionsComputers()
        {
            TestDatabase.Create();
            ZALVOTOInventorySettings.Current.InstallFolder.Value = TestFolder.StandIn("ZALVOTOInventory");
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(@"insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute(@"insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile) values (7, 1, 'Install', 'Install 7-Zip', 'C:\Packages\7z.msi')");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, '7-Zip', 7)");
            }

            AppViewModel.Current.Load();
            var definition = PackageViewModel.Get(new PackageId(1)).Definition;
            var collection = Assert.Single(definition.Steps).Conditions.Collection;
            collection.ConditionMode = CollectionConditionMode.If;
            collection.InventoryCollectionId = 4;
            collection.InventoryCollectionName = "Accounting";
            definition.Save();

            // As the service's runner asks the step before it runs it on a target.
            var model = Assert.Single(PackageDefinition.Open(7).Steps);
            var step = model.GetRunnerStep();
            Assert.True(step.CanRun(new RemoteRunner(new RemoteRunnerSettings("TestRunner") { ComputerName = "ACC-01" })));
            Assert.False(step.CanRun(new RemoteRunner(new RemoteRunnerSettings("TestRunner") { ComputerName = "sales-01.office.example" })));
            Assert.Equal("Accounting", new PackageStepViewModel(model).Conditions.Collection.InventoryCollectionName);
        }
    }
}

using QuabeNix.Performance;
using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;
using QuabeNix.ZALVOTODeploy.Performance;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class ConsolePerformanceTests
    {
        [Fact]
        public void APerformanceWarningGoesToThePlaceRegisteredForItAndHandsTheOthersOffToInventory()
        {
            var service = new DeployPerformanceNavigationService();
            var went = false;
            service.Register(PerformancePreferenceLocation.MyDeployments, () => went = true);
            service.GoTo(PerformancePreferenceLocation.MyDeployments);
            Assert.True(went);

            // Inventory's console, or its not-installed window, is WPF, which Mono lacks: the hand-off ends there
            var error = Record.Exception(() => service.GoTo((PerformancePreferenceLocation)99));
            Assert.Contains(nameof(ZALVOTOInventoryIntegration.GoToPerformanceLocation), error?.StackTrace);
        }
    }
}

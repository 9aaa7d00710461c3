using System;
using System.Linq;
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

            // Every place ends in a WPF window or page, which Mono cannot load: the calls the error went through show who
            // took the place (the error's own text depends on what Mono loaded before, so it is not read).
            foreach (var location in Enum.GetValues(typeof(PerformancePreferenceLocation)).Cast<PerformancePreferenceLocation>())
            {
                var error = Record.Exception(() => service.GoTo(location));
                Assert.DoesNotContain(nameof(ZALVOTOInventoryIntegration), Assert.IsAssignableFrom<Exception>(error).StackTrace);
            }

            var handedOff = Record.Exception(() => service.GoTo((PerformancePreferenceLocation)99));
            Assert.Contains(nameof(ZALVOTOInventoryIntegration.GoToPerformanceLocation), Assert.IsAssignableFrom<Exception>(handedOff).StackTrace);
        }
    }
}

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

            // Every place ends in a WPF window or page, which Mono cannot load: where it fails shows who took the place.
            foreach (var location in Enum.GetValues(typeof(PerformancePreferenceLocation)).Cast<PerformancePreferenceLocation>())
            {
                var error = Record.Exception(() => service.GoTo(location));
                Assert.Contains("'PresentationFramework,", error.Message);
                Assert.DoesNotContain(nameof(ZALVOTOInventoryIntegration), error.StackTrace);
            }

            var handedOff = Record.Exception(() => service.GoTo((PerformancePreferenceLocation)99));
            Assert.Contains("'PresentationFramework,", handedOff.Message);
            Assert.Contains(nameof(ZALVOTOInventoryIntegration.GoToPerformanceLocation), handedOff.StackTrace);
        }
    }
}

using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;

namespace QuabeNix.RemoteRepair.Engine.Repairs
{
    /// <summary>
    /// Repair object - update start mode and start service.
    /// </summary>
    internal abstract class RepairService : Repair
    {
        /// <summary>
        /// Update start mode and start service.
        /// </summary>
        protected override void Execute()
        {
            // Read once and reused for both the lookup and the error message. The start type is
            // then set to automatic (2), and every other setting is passed as ServiceNoChange
            // (uint.MaxValue) or null so it stays as it is.
            var serviceName = GetServiceName();

            // get service
            var service = ServiceController.GetServices()
                                           .FirstOrDefault(item => item != null && item.ServiceName.AsString().Equals(serviceName, StringComparison.OrdinalIgnoreCase));

            // does service not exist?
            if (service == null)
            {
                // throw exception
                throw new InvalidOperationException("Computer has no {0} service".FormatWith(serviceName));
            }

            // attempt to change auto-start setting of service and get result
            var updateStartModeResult = Win32.ChangeServiceConfig(
                service.ServiceHandle.DangerousGetHandle(),
                ServiceNoChange,
                ServiceAutoStart,
                ServiceNoChange,
                null,
                null,
                null,
                null,
                null,
                null,
                null);

            // did setting the start mode fail?
            if (!updateStartModeResult)
            {
                // throw exception
                throw new Win32Exception();
            }

            // was the service is not running?
            if (service.Status != ServiceControllerStatus.Running)
            {
                // start service
                service.Start();
                // The service is started only after the start mode change has succeeded.
                // WaitForStatus throws a TimeoutException if Running is not reached within 30
                // seconds.
                service.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(hours: 0, minutes: 0, seconds: 30));

                // did start service fail?
                if (service.Status != ServiceControllerStatus.Running)
                {
                    // throw exception
                    throw new InvalidOperationException("Unable to start {0} service".FormatWith(service.DisplayName));
                }
            }
        }

        /// <summary>
        /// when implemented in a derived class, gets the name of the service to update start mode and start.
        /// </summary>
        /// <returns>Service name.</returns>
        protected abstract string GetServiceName();

        /// <summary>
        /// Leaves a service setting unchanged.
        /// </summary>
        private const uint ServiceNoChange = uint.MaxValue;

        /// <summary>
        /// Service started automatically.
        /// </summary>
        private const uint ServiceAutoStart = 2;
    }
}

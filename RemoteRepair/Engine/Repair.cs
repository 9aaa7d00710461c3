using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;

namespace QuabeNix.RemoteRepair.Engine
{
    /// <summary>
    /// Represents an unnecessary object that can be repaired.
    /// </summary>
    internal abstract class Repair : ProcessorItem
    {
        /// <summary>
        /// Start a list of services.
        /// </summary>
        /// <param name="dependentServices">Services to start.</param>
        /// <param name="service">Service.</param>
        protected static void StartService([NotNull] ServiceController[] dependentServices, ServiceController service)
        {
            // The given service is appended after the dependents, so it is started last.
            var serviceList = new List<ServiceController>(dependentServices) { service };

            // Status is refreshed first, because the controller may hold a stale value from before
            // the stop.
            foreach (var serviceItem in serviceList)
            {
                // refresh status
                serviceItem.Refresh();

                // is the service stopped?
                if (serviceItem.Status != ServiceControllerStatus.Running)
                {
                    // start service
                    serviceItem.Start();
                    // WaitForStatus throws a TimeoutException if Running is not reached within 30
                    // seconds.
                    serviceItem.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(hours: 0, minutes: 0, seconds: 30));
                }

                // did the service fail to start?
                if (serviceItem.Status != ServiceControllerStatus.Running)
                {
                    // throw exception
                    throw new InvalidOperationException("Unable to start {0} service".FormatWith(serviceItem.DisplayName));
                }
            }
        }

        /// <summary>
        /// Stop a service and return a list of services that were stopped.
        /// </summary>
        /// <param name="service">Service.</param>
        /// <returns>Services to restart.</returns>
        [NotNull]
        protected static ServiceController[] StopService([NotNull] ServiceController service)
        {
            // Dependents are stopped depth-first before the service itself. Example: if A depends
            // on the service and B depends on A, the result is [B, A].
            var servicesToRestart = new List<ServiceController>();

            // iterate through dependent services (in case this service depends on one)
            foreach (var dependentService in service.DependentServices)
            {
                // is the dependent service running?
                if (dependentService.Status == ServiceControllerStatus.Running)
                {
                    // stop service, get list of dependent services, and add this dependent service
                    servicesToRestart.AddRange(StopService(dependentService));
                    // Added after its own dependents, so the deepest dependents come first in the
                    // returned array.
                    servicesToRestart.Add(dependentService);
                }
            }

            // is the service running?
            if (service.Status == ServiceControllerStatus.Running)
            {
                // stop service
                service.Stop();
                // WaitForStatus throws a TimeoutException if Stopped is not reached within 30
                // seconds.
                service.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(hours: 0, minutes: 0, seconds: 30));

                // did the service fail to stop?
                if (service.Status != ServiceControllerStatus.Stopped)
                {
                    // throw exception
                    throw new InvalidOperationException("Unable to stop {0} service".FormatWith(service.DisplayName));
                }
            }

            // Holds only dependents that were running, so a restart does not start services that
            // were already stopped. The service passed in is not included.
            return servicesToRestart.ToArray();
        }
    }
}

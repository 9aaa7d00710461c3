using System;
using System.Linq;
using System.ServiceProcess;

using QuabeNix.RemoteRepair.Engine.Repairs;

namespace QuabeNix.RemoteRepair.Engine.Tests
{
    /// <summary>
    /// Test that services are running.
    /// </summary>
    internal sealed class TestServices : Test
    {
        /// <summary>
        /// No default constructor.
        /// </summary>
        public TestServices([NotNull] TestProcessor processor)
            : base(Assert.NotNull(processor))
        {
        }

        /// <summary>
        /// Test that services are running.
        /// </summary>
        protected override void Execute()
        {
            // A missing service makes TestService throw, which ends Execute early; Run records the
            // error and RpcSs is never checked.
            if (!TestService("LanmanServer"))
            {
                // start service
                AddRepair(new RepairServerService());
            }

            // The two checks are independent, so both repairs can be queued. TestProcessor keeps
            // one repair of each type.
            if (!TestService("RpcSs"))
            {
                // start service
                AddRepair(new RepairRpcService());
            }
        }

        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            // Local tests give no help page.
            return null;
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            // The title shown for the Server and RPC service checks.
            return "Necessary Services";
        }

        /// <summary>
        /// Test if service is running.
        /// </summary>
        /// <param name="serviceName">Service name.</param>
        /// <returns>True if the service is running, false otherwise.</returns>
        private static bool TestService(string serviceName)
        {
            // get service
            var service = ServiceController.GetServices()
                                           .FirstOrDefault(item => item != null && item.ServiceName.AsString().Equals(serviceName, StringComparison.OrdinalIgnoreCase));

            // does service not exist?
            if (service == null)
            {
                // throw exception
                throw new InvalidOperationException("Computer has no {0} service".FormatWith(serviceName));
            }

            // is service running?
            return service.Status == ServiceControllerStatus.Running;
        }
    }
}

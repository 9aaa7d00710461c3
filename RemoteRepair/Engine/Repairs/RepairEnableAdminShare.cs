using System;
using System.Linq;
using System.ServiceProcess;

using Microsoft.Win32;

namespace QuabeNix.RemoteRepair.Engine.Repairs
{
    /// <summary>
    /// Repair object - enable administrative network shares.
    /// </summary>
    internal sealed class RepairEnableAdminShare : Repair
    {
        /// <summary>
        /// Enable administrative network shares.
        /// </summary>
        protected override void Execute()
        {
            // enable administrative network shares
            var autoShareWksObject = Registry.GetValue(ParametersKey, "AutoShareWks", -1).Reflect();

            // is auto share disabled?
            if (autoShareWksObject.AsInt() == 0)
            {
                // enable auto share
                Registry.SetValue(ParametersKey, "AutoShareWks", 1);
            }

            // enable administrative network shares
            var autoShareServerObject = Registry.GetValue(ParametersKey, "AutoShareServer", -1).Reflect();

            // is auto share disabled?
            if (autoShareServerObject.AsInt() == 0)
            {
                // enable auto share
                Registry.SetValue(ParametersKey, "AutoShareServer", 1);
            }

            // get Server service
            var server = ServiceController.GetServices()
                                          .FirstOrDefault(item => item != null && item.ServiceName.AsString().EqualsIgnoreCase("LanmanServer"));

            // does Server service not exist?
            if (server == null)
            {
                // throw exception
                throw new InvalidOperationException("Computer has no Server service");
            }

            // stop service and gather a list of services that were stopped
            var servicesToRestart = StopService(server);

            // restart services
            StartService(servicesToRestart, server);
        }

        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            // The help page for this repair.
            return "Repair_Enable_Admin_Share.htm";
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            // Execute sets AutoShareWks and AutoShareServer to 1 only when they are explicitly 0;
            // a missing value reads as -1 and is left alone. It then stops the Server service,
            // along with any running dependents, and starts them again.
            return "Enable Admin Share";
        }

        /// <summary>
        /// Both auto-share values live under this key. Writing here needs administrative rights on
        /// the local machine.
        /// </summary>
        private const string ParametersKey =
            @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services\LanmanServer\Parameters";
    }
}

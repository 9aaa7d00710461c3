using System;
using System.Globalization;
using System.Reflection;

using QuabeNix.RemoteRepair.Engine.Repairs;

namespace QuabeNix.RemoteRepair.Engine.Tests
{
    /// <summary>
    /// Test that firewall has the necessary exceptions enabled.
    /// </summary>
    internal sealed class TestFirewall : Test
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestFirewall"/> class.
        /// </summary>
        public TestFirewall(TestProcessor processor)
            : base(processor)
        {
        }

        /// <summary>
        /// Test that firewall has the necessary exceptions enabled.
        /// </summary>
        protected override void Execute()
        {
            // Unlike the repair, a missing firewall manager is not a failure here; the test passes
            // with no repair queued.
            var type = Type.GetTypeFromProgID("HNetCfg.FwMgr");

            // does a firewall manager object exist?
            if (type != null)
            {
                var fwMgr = Activator.CreateInstance(type);

                // get the currently active profile
                var fwPolicy = type.InvokeMember("LocalPolicy", BindingFlags.GetProperty, null, fwMgr, new object[0], CultureInfo.CurrentCulture);

                // does a local policy exist?
                if (fwPolicy != null)
                {
                    // A null profile is handled by the enabled check below.
                    var fwProfile = fwPolicy.GetType().InvokeMember("CurrentProfile", BindingFlags.GetProperty, null, fwPolicy, new object[0], CultureInfo.CurrentCulture);

                    // is the firewall not enabled?
                    var firewallEnabled = fwProfile != null && fwProfile.GetType().InvokeMember("FirewallEnabled", BindingFlags.GetProperty, null, fwProfile, new object[0], CultureInfo.CurrentCulture).Reflect().AsBool();
                    // With no profile or with the firewall off, nothing is blocked, so no repair
                    // is needed.
                    if (!firewallEnabled)
                    {
                        // Returning early queues no repair.
                        return;
                    }

                    // get the collection of enabled services
                    var fwServices = fwProfile.GetType().InvokeMember("Services", BindingFlags.GetProperty, null, fwProfile, new object[0], CultureInfo.CurrentCulture);

                    // do the services exist?
                    if (fwServices != null)
                    {
                        // find the File and Printer Sharing service, if it exists
                        var fsp = fwServices.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, fwServices, new object[] { FileAndPrinterSharingService }, CultureInfo.CurrentCulture);

                        // is File and Printer Sharing not enabled?
                        var isFileSharingEnabled = fsp != null && fsp.GetType().InvokeMember("Enabled", BindingFlags.GetProperty, null, fsp, new object[0], CultureInfo.CurrentCulture).Reflect().AsBool();
                        // A missing File and Printer Sharing entry and a disabled one both queue
                        // the repair, which then fails or enables it. A null Services collection
                        // queues nothing.
                        if (!isFileSharingEnabled)
                        {
                            // attempt to enable exception
                            AddRepair(new RepairFirewallFileSharingException());
                        }
                    }
                }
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
            // The title shown for this local test.
            return "Firewall Exceptions";
        }

        /// <summary>
        /// Firewall service type for file and printer sharing.
        /// </summary>
        private const int FileAndPrinterSharingService = 0;
    }
}

using System;
using System.Globalization;
using System.Reflection;

namespace QuabeNix.RemoteRepair.Engine.Repairs
{
    /// <summary>
    /// Repair object - add file sharing (SMB) to firewall exception list.
    /// </summary>
    internal sealed class RepairFirewallFileSharingException : Repair
    {
        /// <summary>
        /// Add file sharing (SMB) to firewall exception list.
        /// </summary>
        protected override void Execute()
        {
            // Returns null when the firewall manager ProgID is not registered.
            var type = Type.GetTypeFromProgID("HNetCfg.FwMgr");
            if (type == null)
            {
                // Unlike TestFirewall, which passes silently when this is missing, the repair
                // fails so that Error records why.
                throw new InvalidOperationException("HNetCfg.FwMgr is null");
            }

            // Late-bound COM object; every member below is reached through InvokeMember by name.
            var fwMgr = Activator.CreateInstance(type);

            // get the currently active profile
            var fwPolicy = type.InvokeMember("LocalPolicy", BindingFlags.GetProperty, null, fwMgr, new object[0], CultureInfo.CurrentCulture);
            // Each step of LocalPolicy.CurrentProfile.Services.Item is null-checked, and the
            // message names the exact step that was missing.
            if (fwPolicy == null)
            {
                throw new InvalidOperationException("HNetCfg.FwMgr.LocalPolicy is null");
            }

            // Changes apply only to the profile that is active when this runs.
            var fwProfile = fwPolicy.GetType().InvokeMember("CurrentProfile", BindingFlags.GetProperty, null, fwPolicy, new object[0], CultureInfo.CurrentCulture);
            if (fwProfile == null)
            {
                throw new InvalidOperationException("HNetCfg.FwMgr.LocalPolicy.CurrentProfile is null");
            }

            // get the collection of enabled services
            var fwServices = fwProfile.GetType().InvokeMember("Services", BindingFlags.GetProperty, null, fwProfile, new object[0], CultureInfo.CurrentCulture);
            if (fwServices == null)
            {
                throw new InvalidOperationException("HNetCfg.FwMgr.LocalPolicy.CurrentProfile.Services is null");
            }

            // look for the file and printer sharing service
            var fsp = fwServices.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, fwServices, new object[] { FileAndPrinterSharingService }, CultureInfo.CurrentCulture);
            // Item is invoked with the service type FileAndPrinterSharingService (0), not a
            // position in the collection.
            if (fsp == null)
            {
                throw new InvalidOperationException("HNetCfg.FwMgr.LocalPolicy.CurrentProfile.Services.Item[0] is null");
            }

            // check if it's already enabled
            var fspEnabled = fsp.GetType().InvokeMember("Enabled", BindingFlags.GetProperty, null, fsp, new object[0], CultureInfo.CurrentCulture).Reflect().AsBool();

            // if it's not, enable it
            if (!fspEnabled)
            {
                // Written only when the service is currently disabled, so an already enabled
                // exception is left untouched.
                fsp.GetType().InvokeMember("Enabled", BindingFlags.SetProperty, null, fsp, new object[] { true }, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            // The help page for this repair.
            return "Repair_Firewall_File_Sharing.htm";
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            return "Firewall Exception - File Sharing";
        }

        /// <summary>
        /// Firewall service type for file and printer sharing.
        /// </summary>
        private const int FileAndPrinterSharingService = 0;
    }
}

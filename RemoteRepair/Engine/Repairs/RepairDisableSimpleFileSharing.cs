using Microsoft.Win32;

namespace QuabeNix.RemoteRepair.Engine.Repairs
{
    /// <summary>
    /// Repair object - disable simple file sharing.
    /// </summary>
    internal sealed class RepairDisableSimpleFileSharing : Repair
    {
        /// <summary>
        /// Disable simple file sharing.
        /// </summary>
        protected override void Execute()
        {
            // Registry.GetValue returns the default -1 when the value is missing and null when the
            // key is missing. Only an explicit 1 is changed.
            var forceGuestObject = Registry.GetValue(RegistryKey, RegistryValue, -1).Reflect();

            // is simple file sharing enabled?
            if (forceGuestObject.AsInt() == 1)
            {
                // disable simple file sharing
                Registry.SetValue(RegistryKey, RegistryValue, 0);
            }
        }

        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            return "Repair_Disable_Simple_File_Sharing.htm";
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            return "Disable Simple File Sharing";
        }

        /// <summary>
        /// This is an HKLM path, so reading and writing it act on the local machine.
        /// </summary>
        internal const string RegistryKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Lsa";

        /// <summary>
        /// Read and written as a DWORD; 1 turns guest-only access on and 0 turns it off.
        /// </summary>
        internal const string RegistryValue = "ForceGuest";
    }
}

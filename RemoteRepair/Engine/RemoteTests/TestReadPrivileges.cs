using System;
using System.ComponentModel;

namespace QuabeNix.RemoteRepair.Engine.RemoteTests
{
    /// <summary>
    /// Test reading privileges.
    /// </summary>
    internal sealed class TestReadPrivileges : Test
    {
        /// <summary>
        /// No default constructor.
        /// </summary>
        public TestReadPrivileges([NotNull] TestProcessor processor)
            : base(Assert.NotNull(processor))
        {
        }

        /// <summary>
        /// Test that user has administrative privileges.
        /// </summary>
        protected override void Execute()
        {
            // open a policy
            IntPtr policyHandle;
            // LsaOpenPolicy expects a zero-filled object attributes structure, which a default
            // struct gives.
            var attributes = new Win32.LSA_OBJECT_ATTRIBUTES();
            // An LSA string built from the target computer name.
            var systemName = new Win32.LSA_UNICODE_STRING(Processor.ComputerName);
            // Requests both rights at once (0x10 | 0x800 = 0x810); the test passes only if both
            // are granted. The NTSTATUS result is converted to a Win32 code before throwing, and
            // the handle is closed only after a successful open.
            var status = Win32.LsaOpenPolicy(ref systemName, ref attributes, PolicyCreateAccount | PolicyLookupNames, out policyHandle);

            // error occurred?
            if (status != 0)
            {
                // throw exception
                throw new Win32Exception((int)Win32.LsaNtStatusToWinError(status));
            }

            // close policy
            Win32.LsaClose(policyHandle);
        }

        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            // The help page for this test.
            return "Repair_Read_Privileges.htm";
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            return "Read Privileges";
        }

        /// <summary>
        /// Policy access right to create accounts.
        /// </summary>
        private const uint PolicyCreateAccount = 0x10;

        /// <summary>
        /// Policy access right to look up names.
        /// </summary>
        private const uint PolicyLookupNames = 0x800;
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using QuabeNix.RemoteRepair.Engine.Repairs;

namespace QuabeNix.RemoteRepair.Engine.Tests
{
    /// <summary>
    /// Test that administrative network shares are enabled.
    /// </summary>
    internal sealed class TestAdminShare : Test
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestAdminShare"/> class.
        /// </summary>
        public TestAdminShare(TestProcessor processor)
            : base(processor)
        {
        }

        /// <summary>
        /// Test that administrative network shares are enabled.
        /// </summary>
        protected override void Execute()
        {
            // get shares
            var shareNames = GetShareNames();

            // is the network service not reachable?
            if (shareNames == null)
            {
                // attempt to start service
                AddRepair(new RepairServerService());
                // Without a share list ADMIN$ cannot be checked, so only the Server service repair
                // is queued.
                return;
            }

            // does share list not contain administrative share?
            if (!shareNames.Contains("ADMIN$"))
            {
                // attempt to enable administrative network shares
                AddRepair(new RepairEnableAdminShare());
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
        /// Gets a list of shared names.
        /// </summary>
        /// <returns>Share names.</returns>
        [CanBeNull]
        private static HashSet<string> GetShareNames()
        {
            // Names are compared ignoring case, so "admin$" also matches "ADMIN$".
            var shareNames = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

            var entriesRead = 0;
            var totalEntries = 0;
            var resumeHandle = 0;
            // NetShareEnum is called with a null server (the local computer), level 0 and a
            // maximum length of -1, so all entries come back in one buffer. A level-0 entry holds
            // only a name pointer, so the stride is the pointer size: entry 3 starts at offset 24
            // in a 64-bit process.
            var bufferPointer = IntPtr.Zero;

            // get network shares
            var errorCode = Win32.NetShareEnum(null, 0, ref bufferPointer, -1, ref entriesRead, ref totalEntries, ref resumeHandle);

            // did the Server service not start?
            if (errorCode == ServerNotStartedError)
            {
                // return no shares
                return null;
            }

            // examine result
            switch (errorCode)
            {
                // success?
                case 0:
                // more data?
                case MoreDataError:

                    // interate through list of network resources
                    for (var i = 0; i < entriesRead; i++)
                    {
                        // get current resource pointer
                        var pointerToStructure = new IntPtr(bufferPointer.ToInt64() + (Marshal.SizeOf(bufferPointer) * i));

                        // get current resource name pointer
                        var pointerToNameString = Marshal.ReadIntPtr(pointerToStructure);

                        // convert memory address to string
                        var name = Marshal.PtrToStringUni(pointerToNameString).AsString();

                        // add name
                        shareNames.Add(name);
                    }

                    // release memory
                    Win32.NetApiBufferFree(bufferPointer);

                    // return resources
                    return shareNames;

                // Any other code, including a failure before the buffer is filled, is thrown as a
                // Win32Exception and recorded by Run.
                default:

                    // throw exception
                    throw new System.ComponentModel.Win32Exception(errorCode);
            }
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            // The title shown for this local test.
            return "Admin Share Enabled";
        }

        /// <summary>
        /// Error code returned when the Server service has not been started.
        /// </summary>
        private const int ServerNotStartedError = 2114;

        /// <summary>
        /// Error code returned when more data is available.
        /// </summary>
        private const int MoreDataError = 234;
    }
}

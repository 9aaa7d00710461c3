using System.ComponentModel;
using QuabeNix.Net;

namespace QuabeNix.RemoteRepair.Engine.RemoteTests
{
    /// <summary>
    /// Test that connecting to hidden administrative shares.
    /// </summary>
    internal sealed class TestConnectToIPC : Test
    {
        /// <summary>
        /// No default constructor.
        /// </summary>
        public TestConnectToIPC([NotNull] TestProcessor processor)
            : base(Assert.NotNull(processor))
        {
        }

        /// <summary>
        /// Cleans-up the logic for the processor item.
        /// </summary>
        protected internal override void Cleanup()
        {
            // clean-up resources
            Win32.WNetCancelConnection("\\\\{0}\\IPC$".FormatWith(Network.MakeUncName(Processor.ComputerName)), true);
        }

        /// <summary>
        /// Test that user has administrative privileges.
        /// </summary>
        protected override void Execute()
        {
            // LocalName is null, so no local device is mapped. Cleanup cancels this same IPC$ path
            // with force set to true.
            var remoteResource = new Win32.NetResource
            {
                ResourceType = Win32.ResourceType.ANY,
                LocalName = null,
                RemoteName = "\\\\{0}\\ipc$".FormatWith(Network.MakeUncName(Processor.ComputerName))
            };

            // Copied so the localhost rewrite below leaves Processor.UserName unchanged.
            var username = Processor.UserName;

            // check if local domain
            if (Network.IsLocalDomain(Parsing.ParseDomain(username)))
            {
                // replace local domain with LOCALHOST so it works like the console
                username = @"{0}\{1}".FormatWith(@"localhost", Parsing.ParseUserName(username));
            }

            // ConnectTemporary (4) asks that the connection not be remembered across logons.
            var result = Win32.WNetAddConnection2(remoteResource, Processor.GetPassword(), username, ConnectTemporary);
            // If the flag is rejected as an invalid parameter (87), the call is retried once
            // without it.
            if (result == ErrorInvalidParameter)
            {
                // Flags of 0. Any non-zero result from either call becomes a Win32Exception, which
                // Run stores in Error.
                result = Win32.WNetAddConnection2(remoteResource, Processor.GetPassword(), username, 0);
            }

            // error occurred?
            if (result != 0)
            {
                // throw exception
                throw new Win32Exception(result);
            }
        }

        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            // Remote tests name a help page so a failed check can point to its setup topic.
            return "Repair_Connect_to_IPC_Share.htm";
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            return "Connect to IPC$ Share";
        }

        /// <summary>
        /// Connection is not remembered.
        /// </summary>
        private const int ConnectTemporary = 4;

        /// <summary>
        /// Error code for an invalid parameter.
        /// </summary>
        private const int ErrorInvalidParameter = 87;
    }
}

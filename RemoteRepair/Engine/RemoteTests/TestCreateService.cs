using System;
using System.ComponentModel;

namespace QuabeNix.RemoteRepair.Engine.RemoteTests
{
    /// <summary>
    /// Test creating services.
    /// </summary>
    internal sealed class TestCreateService : Test
    {
        /// <summary>
        /// No default constructor.
        /// </summary>
        public TestCreateService([NotNull] TestProcessor processor)
            : base(Assert.NotNull(processor))
        {
        }

        /// <summary>
        /// Test that user has administrative privileges.
        /// </summary>
        protected override void Execute()
        {
            // open service manager
            var scmHandle = Win32.OpenSCManager(
                Processor.ComputerName,
                ServicesActiveDatabase,
                ScManagerAllAccess);

            // error occurred?
            if (scmHandle == IntPtr.Zero)
            {
                throw new Win32Exception();
            }

            try
            {
                var name = Guid.NewGuid().ToString();

                // create service
                var svcHandle = Win32.CreateService(
                    scmHandle,
                    name,
                    name,
                    ScManagerAllAccess,
                    ServiceWin32OwnProcess,
                    ServiceDemandStart,
                    ServiceErrorNormal,
                    "%windir%",
                    null,
                    null,
                    null,
                    null,
                    null);

                // error occurred?
                if (svcHandle == IntPtr.Zero)
                {
                    throw new Win32Exception();
                }

                try
                {
                    // remove service
                    if (!Win32.DeleteService(svcHandle))
                    {
                        throw new Win32Exception();
                    }
                }
                finally
                {
                    // close service
                    Win32.CloseServiceHandle(svcHandle);
                }
            }
            finally
            {
                // close service manager
                Win32.CloseServiceHandle(scmHandle);
            }
        }

        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            return "Repair_Create_Service.htm";
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            return "Create Service";
        }

        /// <summary>
        /// Name of the active services database.
        /// </summary>
        private const string ServicesActiveDatabase = "ServicesActive";

        /// <summary>
        /// Full access to the service manager.
        /// </summary>
        private const int ScManagerAllAccess = 0xF003F;

        /// <summary>
        /// Service that runs in its own process.
        /// </summary>
        private const int ServiceWin32OwnProcess = 0x10;

        /// <summary>
        /// Service started on demand.
        /// </summary>
        private const int ServiceDemandStart = 3;

        /// <summary>
        /// Service start errors are logged.
        /// </summary>
        private const int ServiceErrorNormal = 1;
    }
}

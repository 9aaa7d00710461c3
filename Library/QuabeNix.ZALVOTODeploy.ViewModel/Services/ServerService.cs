namespace QuabeNix.Services
{
    using System;
    using System.ComponentModel;
    using System.Net;
    using QuabeNix.Authentication;

    /// <summary>
    /// The ZALVOTO Deploy service on this computer, as the Windows service control manager knows it.
    /// </summary>
    public sealed class ServerService
    {
        private const string ServiceName = "ZALVOTODeployService";

        [NotNull]
        public static ServerService Current { get; } = new ServerService();

        /// <summary>
        /// Makes the service run as the stored credentials of the user name.
        /// </summary>
        public void SetUserName([NotNull] string userName)
        {
            var credentials = Assert.NotNull(Credentials.Open(userName));
            var manager = Win32.OpenSCManager(null, null, 0xF003F);
            var service = manager == IntPtr.Zero ? IntPtr.Zero : Win32.OpenService(manager, ServiceName, 0xF01FF);
            try
            {
                const uint noChange = 0xFFFFFFFF;
                if (service == IntPtr.Zero || !Win32.ChangeServiceConfig(service, noChange, noChange, noChange, null, null, null, null, credentials.UserName, new NetworkCredential(string.Empty, credentials.Password).Password, null))
                {
                    throw new Win32Exception();
                }
            }
            finally
            {
                Win32.CloseServiceHandle(service);
                Win32.CloseServiceHandle(manager);
            }
        }
    }
}

namespace QuabeNix.Services
{
    using System;
    using System.ComponentModel;
    using System.Net;
    using System.ServiceProcess;
    using Microsoft.Win32;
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
        /// The account the service runs as, from its configuration in the registry.
        /// </summary>
        [CanBeNull]
        public string UserName => Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\" + ServiceName, "ObjectName", null) as string;

        /// <summary>
        /// Whether the service is starting, stopping, pausing or continuing.
        /// </summary>
        public bool IsBusy => Status != ServiceControllerStatus.Running && Status != ServiceControllerStatus.Stopped && Status != ServiceControllerStatus.Paused;

        public bool IsRunning => Status == ServiceControllerStatus.Running;

        private ServiceControllerStatus Status
        {
            get
            {
                using (var controller = new ServiceController(ServiceName))
                {
                    return controller.Status;
                }
            }
        }

        public void Start()
        {
            using (var controller = new ServiceController(ServiceName))
            {
                controller.Start();
            }
        }

        /// <summary>
        /// Stops the service and waits until it has stopped.
        /// </summary>
        public void Stop()
        {
            using (var controller = new ServiceController(ServiceName))
            {
                controller.Stop();
                controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(1));
            }
        }

        /// <summary>
        /// Stops the service, if it is not stopped, and starts it again, so that it runs with its new configuration.
        /// </summary>
        public void Restart()
        {
            if (Status != ServiceControllerStatus.Stopped)
            {
                Stop();
            }

            Start();
        }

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

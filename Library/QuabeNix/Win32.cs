namespace QuabeNix
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Windows API calls and error codes the programs use. On another system a call fails with the
    /// platform's error, which the callers handle as they handle any failed Windows call.
    /// </summary>
    public static class Win32
    {
        public const int ERROR_BAD_NETPATH = 53;
        public const int ERROR_WRITE_PROTECT = 19;
        public const int ERROR_DISK_FULL = 112;
        public const int ERROR_DUP_NAME = 52;
        public const int ERROR_UNEXP_NET_ERR = 59;
        public const int ERROR_NO_SUCH_USER = 1317;
        public const int ERROR_NO_LOGON_SERVERS = 1311;
        public const int ERROR_NO_SUCH_LOGON_SESSION = 1312;
        public const int ERROR_ACCOUNT_DISABLED = 1331;
        public const int ERROR_ACCOUNT_LOCKED_OUT = 1909;
        public const int ERROR_CONNECTION_ABORTED = 1236;
        public const int ERROR_TIME_SKEW = 1398;
        public const int ERROR_WRONG_TARGET_NAME = 1396;

        public enum ResourceType
        {
            Any = 0,
            ANY = Any,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public sealed class NetResource
        {
            public int Scope;
            public ResourceType ResourceType;
            public int DisplayType;
            public int Usage;
            public string LocalName;
            public string RemoteName;
            public string Comment;
            public string Provider;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr ObjectName;
            public uint Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LSA_UNICODE_STRING
        {
            public ushort Length;
            public ushort MaximumLength;
            public string Buffer;

            public LSA_UNICODE_STRING(string value)
            {
                Buffer = value;
                Length = (ushort)((value ?? "").Length * 2);
                MaximumLength = (ushort)(Length + 2);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SERVICE_STATUS
        {
            public int ServiceType;
            public int CurrentState;
            public int ControlsAccepted;
            public int Win32ExitCode;
            public int ServiceSpecificExitCode;
            public int CheckPoint;
            public int WaitHint;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHARE_INFO_2
        {
            public string NetName;
            public int Type;
            public string Remark;
            public int Permissions;
            public int MaxUses;
            public int CurrentUses;
            public string Path;
            public string Password;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SERVER_INFO_101
        {
            public int PlatformId;
            public string Name;
            public int VersionMajor;
            public int VersionMinor;
            public int Type;
            public string Comment;
        }

        /// <summary>
        /// Tells whether the exception, or one of its inner exceptions, carries the Win32 error code
        /// (or the HRESULT) given.
        /// </summary>
        public static bool IsWin32Error([CanBeNull] Exception exception, long errorCode)
        {
            for (var ex = exception; ex != null; ex = ex.InnerException)
            {
                var win32 = ex as Win32Exception;
                if (win32 != null && (win32.NativeErrorCode == errorCode || win32.ErrorCode == errorCode))
                {
                    return true;
                }

                var hresult = ex.Reflect().GetPropertyValue("HResult").Reflect().AsLong();
                if (hresult == errorCode || ((hresult & 0xFFFF0000L) == 0x80070000L && (hresult & 0xFFFF) == errorCode))
                {
                    return true;
                }
            }

            return false;
        }

        [NotNull]
        public static string GetWin32ErrorMessage(int errorCode)
        {
            return new Win32Exception(errorCode).Message;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        public static extern int WNetAddConnection2(NetResource netResource, string password, string userName, int flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        public static extern int WNetCancelConnection2(string name, int flags, bool force);

        public static int WNetCancelConnection(string name, bool force)
        {
            return WNetCancelConnection2(name, 0, force);
        }

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int NetShareEnum(string serverName, int level, ref IntPtr buffer, int preferredMaximumLength, ref int entriesRead, ref int totalEntries, ref int resumeHandle);

        [DllImport("netapi32.dll")]
        public static extern int NetApiBufferFree(IntPtr buffer);

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int NetShareGetInfo(string serverName, string netName, int level, out IntPtr buffer);

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int NetServerGetInfo(string serverName, int level, out IntPtr buffer);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenSCManager(string machineName, string databaseName, int desiredAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr CreateService(IntPtr serviceManager, string serviceName, string displayName, int desiredAccess, int serviceType, int startType, int errorControl, string binaryPathName, string loadOrderGroup, string tagId, string dependencies, string serviceStartName, string password);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenService(IntPtr serviceManager, string serviceName, int desiredAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool DeleteService(IntPtr service);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool StartService(IntPtr service, int argumentCount, string[] arguments);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool QueryServiceStatus(IntPtr service, ref SERVICE_STATUS status);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool ControlService(IntPtr service, int control, ref SERVICE_STATUS status);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool CloseServiceHandle(IntPtr handle);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool ChangeServiceConfig(IntPtr service, uint serviceType, uint startType, uint errorControl, string binaryPathName, string loadOrderGroup, string tagId, string dependencies, string serviceStartName, string password, string displayName);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern uint LsaOpenPolicy(ref LSA_UNICODE_STRING systemName, ref LSA_OBJECT_ATTRIBUTES objectAttributes, uint desiredAccess, out IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        public static extern uint LsaNtStatusToWinError(uint status);

        [DllImport("advapi32.dll")]
        public static extern uint LsaClose(IntPtr policyHandle);
    }
}

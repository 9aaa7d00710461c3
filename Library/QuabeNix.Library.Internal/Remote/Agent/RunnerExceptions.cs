/*
 * Defines the exceptions a run reports. All of them except RunnerAbortingException derive from
 * RunnerException, FileException or ServiceManagerException. RunnerAbortingException derives
 * straight from Exception, so RemoteRunner's RunnerException handlers do not catch it; it is
 * rethrown explicitly and ends a run as aborted. Several types build a fixed message from a Win32
 * error code through Win32.GetWin32ErrorMessage or Win32Exception, and some store extra values in
 * Exception.Data, so the values travel with the exception. StopRunnerSuccessException is a
 * RunnerException that ends a run successfully after a StopSuccess step error.
 */
using System;
using System.ComponentModel;

namespace QuabeNix.Remote.Agent
{
    /// <summary>Access to the smart card resource was denied.</summary>
    /// <!-- https://msdn.microsoft.com/en-us/library/windows/desktop/aa378183.aspx -->
    [PublicAPI, Serializable]
    public sealed class AccessDeniedException : ServiceManagerException
    {
        /// <summary>
        /// Goes through the code-only ServiceManagerException constructor. unchecked lets a value
        /// above Int32.MaxValue be stored as a negative Int32.
        /// </summary>
        public AccessDeniedException() : base(unchecked ((int)0x8010006a))
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class AdminSharesDisabledException : FileException
    {
        public AdminSharesDisabledException(String message, String path) : base(message, path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class BadInstallServerException : FileException
    {
        public BadInstallServerException(String message, String path) : base(message, path)
        {
        }
    }

    /// <summary>Source directory not found on target computer.</summary>
    [PublicAPI, Serializable]
    public sealed class BadPathException : RunnerException
    {
        /// <summary>
        /// innerException is optional and defaults to null.
        /// </summary>
        public BadPathException(String message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    /// <summary>Indicates that an operation cannot be completed because it is blocked by a registry impersonation token. This token blocks both authentication and privilege escalation operations.</summary>
    [PublicAPI, Serializable]
    public sealed class BlockedImpersonationException : FileException
    {
        /// <summary>
        /// The message is fixed and no inner exception is passed. The caller's code is kept in Data
        /// under Error Code.
        /// </summary>
        public BlockedImpersonationException(int errorCode, String path) : base("Inappropiate impersonation token exists", null, path)
        {
            Data["Error Code"] = errorCode;
        }
    }

    /// <summary>The message being sent was cancelled by the user.</summary>
    [PublicAPI, Serializable]
    public sealed class CancelledException : RunnerException
    {
        private const int ErrorCode = 1223;

        /// <summary>
        /// The message comes from Win32.GetWin32ErrorMessage, and the same code is also attached as
        /// a Win32Exception inner exception.
        /// </summary>
        public CancelledException() : base(Win32.GetWin32ErrorMessage(ErrorCode), new Win32Exception(ErrorCode))
        {
        }
    }

    /// <summary>The network connection was made successfully, but the user had to be prompted for a password other than the one originally specified.</summary>
    [PublicAPI, Serializable]
    public sealed class ConnectedOtherPasswordException : FileException
    {
        /// <summary>
        /// Only the path comes from the caller; the message is fixed.
        /// </summary>
        public ConnectedOtherPasswordException(String path) : base("Incorrect password (uses a different password)", path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class ConnectionLostException : RunnerException
    {
        /// <summary>
        /// The caller's text follows a fixed prefix; for example, timeout becomes Connection lost:
        /// timeout.
        /// </summary>
        public ConnectionLostException(String message, Exception inner) : base("Connection lost: " + message, inner)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class CopyErrorException : FileException
    {
        public CopyErrorException(String message, String path) : base(message, path)
        {
        }
    }

    /// <summary>The specified device can no longer be used work with.</summary>
    [PublicAPI, Serializable]
    public sealed class DeviceDeallocatedException : RunnerException
    {
        public DeviceDeallocatedException() : base("Devices on target computer are currently unavailable", null)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class DisconnectedUsageException : ServiceManagerException
    {
        /// <summary>
        /// Goes through the code-only base constructor, so the message comes from Win32Exception
        /// for that code.
        /// </summary>
        public DisconnectedUsageException() : base(1061)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class DuplicateFileException : FileException
    {
        public DuplicateFileException(String message, String path) : base(message, path)
        {
        }
    }

    /// <summary>Source file was not found.</summary>
    [PublicAPI, Serializable]
    public sealed class FileNotFoundException : FileException
    {
        public FileNotFoundException(String message, Exception inner, String path) : base(message, inner, path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class InstallMessageWillClosePromptlyException : FileException
    {
        /// <summary>
        /// The message comes from Win32.GetWin32ErrorMessage for a fixed code, and no inner
        /// exception is kept.
        /// </summary>
        public InstallMessageWillClosePromptlyException(String path) : base(Win32.GetWin32ErrorMessage(2141), path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class InvalidServiceAccountException : RunnerException
    {
        /// <summary>
        /// The message comes from Win32.GetWin32ErrorMessage for a fixed code, with no inner
        /// exception.
        /// </summary>
        public InvalidServiceAccountException() : base(Win32.GetWin32ErrorMessage(1057), null)
        {
        }
    }

    /// <summary>No login session or interactive desktop.</summary>
    [PublicAPI, Serializable]
    public sealed class NoLoginSessionException : RunnerException
    {
        public NoLoginSessionException(String message) : base(message, null)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class NoLogonServerException : FileException
    {
        public NoLogonServerException(String message, String path) : base(message, path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class NoNetworkProviderException : FileException
    {
        public NoNetworkProviderException(String message, String path) : base(message, path)
        {
        }
    }

    [PublicAPI, Serializable]
    public class NoStepsException : RunnerException
    {
        /// <summary>
        /// Thrown by RemoteRunner.Process when no leaf step ran.
        /// </summary>
        public NoStepsException() : base("Conditions not met: No steps were able to run", null)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class NoSuchUserException : FileException
    {
        public NoSuchUserException(String message, String path) : base(message, path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class NotEnoughServerMemoryException : FileException
    {
        public NotEnoughServerMemoryException(String message, String path) : base(message, path)
        {
        }
    }

    /// <summary>Overlapped I/O operation is in progress.</summary>
    /// <!-- Win32 code 0x3E5 -->
    [PublicAPI, Serializable]
    public sealed class OverlappedIoInProgressException : RunnerException
    {
        /// <summary>
        /// The message is taken from a Win32Exception built for the code, but that exception is not
        /// kept as the inner exception.
        /// </summary>
        public OverlappedIoInProgressException() : base(new Win32Exception(997).Message, null)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class PathNotFoundException : FileException
    {
        /// <summary>
        /// Prefixes the message; for example, File not found on source becomes Not Found - File not
        /// found on source. The path is the second parameter here but the third argument of the
        /// base call.
        /// </summary>
        public PathNotFoundException(String message, String path, Exception innerException = null)
            : base("Not Found - " + message, innerException, path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class ProcessTimeoutException : RunnerException
    {
        public ProcessTimeoutException(String message) : base(message, null)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class PullCopyFailedException : FileException
    {
        public PullCopyFailedException(Int32 errorCode, String method, String path)
            : base("Pull copy failed", new Win32Exception(errorCode), path)
        {
            // Method and code go into Data, and the code also builds the Win32Exception inner
            // exception.
            Data["Method"] = method;
            Data["Error Code"] = errorCode;
        }
    }

    [PublicAPI, Serializable]
    public sealed class RebootTimeoutException : RunnerException
    {
        public RebootTimeoutException(String message) : base(message, null)
        {
        }
    }

    [PublicAPI, Serializable]
    public class ServiceManagerException : RunnerException
    {
        /// <summary>
        /// Set by every constructor. In the public code-only constructor, its own assignment runs
        /// last.
        /// </summary>
        private readonly Int32 _win32ErrorCode;

        /// <summary>Get the Win32 error code.</summary>
        public Int32 Win32ErrorCode
        {
            get { return _win32ErrorCode; }
        }

        /// <summary>Create a new instance of the <see cref="ServiceManagerException" /> class.</summary>
        /// <param name="message">The exception message.</param>
        /// <param name="errorCode">Win32 result code.</param>
        public ServiceManagerException(String message, Int32 errorCode)
            : base(message, new Win32Exception(errorCode))
        {
            _win32ErrorCode = errorCode;
        }

        protected ServiceManagerException(Win32Exception ex) : base(ex.Message, ex)
        {
            _win32ErrorCode = ex.ErrorCode;
        }

        /// <summary>Create a new instance of the <see cref="ServiceManagerException" /> class.</summary>
        /// <param name="errorCode">Win32 result code.</param>
        public ServiceManagerException(Int32 errorCode)
            : this(new Win32Exception(errorCode))
        {
            // Runs after the chained constructor has set the field from Win32Exception.ErrorCode,
            // so Win32ErrorCode ends up equal to the errorCode argument.
            _win32ErrorCode = errorCode;
        }
    }

    [PublicAPI, Serializable]
    public class RpcServiceUnavailableException : ServiceManagerException
    {
        /// <summary>
        /// Goes through the code-only constructor, so the message comes from Win32Exception.
        /// </summary>
        public RpcServiceUnavailableException() : base(1722)
        {
        }
    }

    /// <summary>
    /// Not public and not a RunnerException. RemoteRunner rethrows it past step error handling, and
    /// Process finishes the run as aborted.
    /// </summary>
    [Serializable]
    internal sealed class RunnerAbortingException : Exception
    {
        public RunnerAbortingException()
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class SecurityManagerException : RunnerException
    {
        public SecurityManagerException(Int32 errorCode) : base("Failed to connect to the security manager", new Win32Exception(errorCode))
        {
            // The code is kept both as the Win32Exception inner exception and in Data.
            Data["Error Code"] = errorCode;
        }
    }

    [PublicAPI, Serializable]
    public class SerivceManagerInsufficientResourcesException : ServiceManagerException
    {
        /// <summary>
        /// A fixed message with a fixed code, passed through the message-and-code constructor.
        /// </summary>
        public SerivceManagerInsufficientResourcesException() : base("Insufficient system resources exist to complete the requested service", 1450)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class ServiceManagerAccessDeniedException : ServiceManagerException
    {
        /// <summary>
        /// A fixed message, with the code kept in Win32ErrorCode and in the inner Win32Exception.
        /// </summary>
        public ServiceManagerAccessDeniedException() : base("Access denied to computer's service manager", 5)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class ServiceManagerLogonException : ServiceManagerException
    {
        /// <summary>
        /// Unlike the other service manager types here, the caller supplies the code.
        /// </summary>
        public ServiceManagerLogonException(Int32 errorCode)
            : base("Service manager logon failure", errorCode)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class ServiceManagerRpcCallFailedException : RunnerException
    {
        /// <summary>
        /// Derives from RunnerException directly, so a handler for ServiceManagerException does not
        /// catch it, and it has no Win32ErrorCode.
        /// </summary>
        public ServiceManagerRpcCallFailedException() : base("The remote procedure call failed", null)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class ServiceMarkedForDeleteException : RunnerException
    {
        /// <summary>
        /// The message comes from Win32.GetWin32ErrorMessage for a fixed code, with no inner
        /// exception.
        /// </summary>
        public ServiceMarkedForDeleteException() : base(Win32.GetWin32ErrorMessage(1072), null)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class ServiceTimeoutException : RunnerException
    {
        public ServiceTimeoutException(String message) : base(message, null)
        {
        }
    }

    /// <summary>Thrown when the executable is unrecognized by the service manager.</summary>
    [PublicAPI, Serializable]
    public sealed class ServiceUnsupportedSystemException : RunnerException
    {
        public ServiceUnsupportedSystemException() : base("Unsupported operating system or corrupted executable", null)
        {
        }
    }

    [PublicAPI, Serializable]
    public class ShutdownInProgressException : ServiceManagerException
    {
        /// <summary>
        /// Derives from ServiceManagerException, so handlers for that type catch it and can read
        /// the code from Win32ErrorCode.
        /// </summary>
        public ShutdownInProgressException() : base("A system shutdown is in progress", 1115)
        {
        }
    }

    internal class StopRunnerSuccessException : RunnerException
    {
        /// <summary>
        /// The inner exception is the step error that triggered the stop. RemoteRunner catches this
        /// type and finishes the run as successful.
        /// </summary>
        public StopRunnerSuccessException(Exception inner) : base("Runner stopped with success", inner)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class TargetDisappearedException : FileException
    {
        public TargetDisappearedException(String message, String path)
            : base(message, path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class TargetFileNotFoundException : RunnerException
    {
        public TargetFileNotFoundException() : base("File not found on target computer", null)
        {
        }
    }

    [PublicAPI, Serializable]
    public class TargetOfflineException : RunnerException
    {
        /// <summary>
        /// The inner exception keeps the underlying failure behind the fixed message.
        /// </summary>
        public TargetOfflineException(Exception innerException) : base("Target computer offline", innerException)
        {
        }
    }

    /// <summary>Target computer doesn't have a C$ share.</summary>
    /// <!-- Win32 code 0x80070035 -->
    [PublicAPI, Serializable]
    public sealed class TargetSharesUnavailableException : RunnerException
    {
        /// <summary>
        /// The fixed message is paired with the caller's inner exception, which keeps the
        /// underlying network error.
        /// </summary>
        public TargetSharesUnavailableException(Exception innerException) : base("Computer unreachable or offline", innerException)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class TimeSkewException : FileException
    {
        public TimeSkewException(String message, String path) : base(message, path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class UnexpectedErrorException : FileException
    {
        /// <summary>
        /// A fixed message; only the path comes from the caller.
        /// </summary>
        public UnexpectedErrorException(String path) : base("An undefined error occurred in the network, the target computer may be offline", path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class UnexpectedNetworkErrorException : FileException
    {
        /// <summary>
        /// The message is taken from a Win32Exception for Win32.ERROR_UNEXP_NET_ERR, and no inner
        /// exception is kept.
        /// </summary>
        public UnexpectedNetworkErrorException(String path) : base(new Win32Exception(Win32.ERROR_UNEXP_NET_ERR).Message, path)
        {
        }
    }

    [PublicAPI, Serializable]
    public sealed class WriteProtectException : FileException
    {
        /// <summary>
        /// The inner exception is passed on between the message and the path.
        /// </summary>
        public WriteProtectException(String message, Exception inner, String path) : base(message, inner, path)
        {
        }
    }

    /// <summary>The specified target computer name is incorrect.</summary>
    [PublicAPI, Serializable]
    public sealed class WrongTargetNameException : RunnerException
    {
        /// <summary>
        /// Takes no arguments and carries a fixed message with no inner exception.
        /// </summary>
        public WrongTargetNameException() : base("Target computer name mismatch", null)
        {
        }
    }
}

/*
 * Turns exceptions raised while reaching files or computers on a remote target into the runner's
 * own exception types, so callers can tell failure kinds apart by type. FileAccessError runs an
 * ordered chain of exception-type and Win32 error-code checks, returns the first match, and
 * otherwise falls back to a generic FileException that carries the path. GetTargetOfflineException
 * pings the computer to choose between an offline target and one whose shares are unavailable.
 * GetUnknownError maps two codes to specific types and wraps anything else in a RunnerException
 * tagged with the computer name.
 */
namespace QuabeNix.Remote.Agent
{
  using System;
  using System.IO;
  using System.Security;

  using QuabeNix;

  using JetBrains.Annotations;

  using QuabeNix.Net;


  internal static class Errors
  {
    [NotNull]
    internal static Exception FileAccessError(string message, [NotNull] Exception ex, string filePath)
    {
      // Exceptions that are already RunnerException or RunnerAbortingException come back
      // unchanged, so translating an error twice doesn't wrap it again.
      if (ex is RunnerException)
        return ex;

      if (ex is RunnerAbortingException)
        return ex;

      // An empty message from the caller is replaced by the original exception's text. Several
      // later branches pass ex.Message instead and ignore the caller's message.
      if (message.IsEmpty())
        message = ex.Message;

      if (ex is UnauthorizedAccessException)
      {
        return new AuthorizationException("Access Denied - " + message, filePath, ex);
      }

      if (Win32.IsWin32Error(ex, 1326L))
        return new FileAuthenticationException(message, filePath);

      if (Win32.IsWin32Error(ex, -2147023446L))
        return new InsufficientResourcesException("Insufficient resources to write file", ex, filePath);

      // A missing directory or file and several Win32 codes all become PathNotFoundException, with
      // the original kept as the inner exception.
      if (ex is DirectoryNotFoundException || ex is System.IO.FileNotFoundException || Win32.IsWin32Error(ex, Win32.ERROR_BAD_NETPATH) || Win32.IsWin32Error(ex, 55L)
        || Win32.IsWin32Error(ex, 67L) || Win32.IsWin32Error(ex, 51L))
      {
        return new PathNotFoundException(message, filePath, ex);
      }

      if (Win32.IsWin32Error(ex, Win32.ERROR_NO_LOGON_SERVERS))
        return new NoLogonServerException(ex.Message, filePath);

      if (ex is IOException)
      {
        // The HResult is read by reflection, and only this one value turns an IOException into
        // FileInUseException. Any other IOException continues through the Win32 checks below and
        // may end as the fallback FileException.
        if (ex.Reflect().GetPropertyValue("HResult").Reflect().AsLong() == -2147024864)
          return new FileInUseException(message, ex, filePath);
      }

      if (Win32.IsWin32Error(ex, 64L))
        return new TargetDisappearedException(message, filePath);

      if (Win32.IsWin32Error(ex, Win32.ERROR_ACCOUNT_DISABLED))
        return new AccountDisabledException(message, filePath);

      if (Win32.IsWin32Error(ex, Win32.ERROR_ACCOUNT_LOCKED_OUT))
        return new AccountLockedOutException(message, filePath);

      if (Win32.IsWin32Error(ex, 1920L))
        return new CannotAccessFileException(ex.Message, filePath);

      if (Win32.IsWin32Error(ex, Win32.ERROR_DISK_FULL))
        return new DiskFullException(ex.Message, filePath);

      if (Win32.IsWin32Error(ex, 1130L))
        return new NotEnoughServerMemoryException(ex.Message, filePath);

      if (Win32.IsWin32Error(ex, Win32.ERROR_TIME_SKEW))
        return new TimeSkewException(ex.Message, filePath);

      if (Win32.IsWin32Error(ex, Win32.ERROR_WRONG_TARGET_NAME))
        return new WrongTargetNameException();

      if (Win32.IsWin32Error(ex, Win32.ERROR_NO_SUCH_LOGON_SESSION))
        return new NoLoginSessionException(ex.Message);

      if (Win32.IsWin32Error(ex, 1203L))
        return new NoNetworkProviderException(ex.Message, filePath);

      if (Win32.IsWin32Error(ex, Win32.ERROR_CONNECTION_ABORTED))
        return new ConnectionAbortedException(ex.Message, filePath);

      if (Win32.IsWin32Error(ex, -2147286787L))
        return new UnexpectedErrorException(filePath);

      if (Win32.IsWin32Error(ex, Win32.ERROR_UNEXP_NET_ERR))
        return new UnexpectedNetworkErrorException(filePath);

      if (Win32.IsWin32Error(ex, Win32.ERROR_WRITE_PROTECT))
        return new FileInUseException(message, ex, filePath);

      if (Win32.IsWin32Error(ex, Win32.ERROR_DUP_NAME))
        return new DuplicateNameException(filePath);

      if (Win32.IsWin32Error(ex, 1208L))
        return new ExtendedNetworkException(ex.Message, filePath);

      if (Win32.IsWin32Error(ex, Win32.ERROR_NO_SUCH_USER))
        return new NoSuchUserException(ex.Message, filePath);

      // Fallback for anything unmatched: the message and original exception are kept, and the path
      // is recorded.
      return new FileException(message, ex, filePath);
    }

    [NotNull]
    internal static Exception GetTargetOfflineException(Exception error, string computerName)
    {
      if (!Network.TryPing(computerName, 2000))
        return new TargetOfflineException(error);

      return new TargetSharesUnavailableException(error);
    }

    [NotNull]
    internal static RunnerException GetUnknownError([NotNull] Exception ex, string computerName)
    {
      if (Win32.IsWin32Error(ex, 64L))
        return new TargetDisappearedException(ex.Message, string.Empty);

      if (Win32.IsWin32Error(ex, Win32.ERROR_WRONG_TARGET_NAME))
        return new WrongTargetNameException();

      return new RunnerException(ex.Message, ex)
      {
        ComputerName = computerName
      };
    }
  }
}

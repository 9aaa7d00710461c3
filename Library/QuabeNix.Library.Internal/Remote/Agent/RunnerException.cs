/*
 * Defines the exception hierarchy the runner reports errors with. RunnerException is the
 * serializable base and records the computer and user names both as properties and as entries in
 * the Data dictionary. FileException adds a file path and folds the inner exception's messages
 * into its own message. The other sealed subclasses only fix a message or pass their arguments
 * through, so callers distinguish failures by type rather than by content.
 */
namespace QuabeNix.Remote.Agent
{
  using System;
  using System.ComponentModel;

  using JetBrains.Annotations;

  
  [Serializable]
  [PublicAPI]
  public class RunnerException : Exception
  {
    /// <summary>
    /// Backing fields for the names. Their setters are internal, so only this assembly can tag an
    /// exception.
    /// </summary>
    private string _computerName;
    private string _userName;

    public RunnerException(string message, Exception inner = null)
      : base(message, inner)
    {
    }

    public string ComputerName
    {
      get
      {
        return _computerName;
      }
      internal set
      {
        // Every assignment also writes Data["Computer Name"], even when the value is null or
        // empty. UserName behaves differently.
        _computerName =
          value;

        Data["Computer Name"] = value;
      }
    }

    public string UserName
    {
      get
      {
        return _userName;
      }
      internal set
      {
        _userName = value;
        // The user name is copied into Data only when it is non-empty. Assigning an empty name
        // afterwards leaves any earlier Data entry in place.
        if (value.IsNotEmpty())
          Data["User Name"] = value;
      }
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class AbortedException : RunnerException
  {
    public AbortedException()
      : base("Aborted", null)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public class FileException : RunnerException
  {
    /// <summary>
    /// Has no inner exception, so GetMessage returns the message unchanged.
    /// </summary>
    public FileException(string message, string path)
      : this(message, null, path)
    {
    }

    public FileException(string message, Exception inner, string path)
      : base(GetMessage(message, inner), inner)
    {
      FilePath = path;
      Data["File Path"] = path;
    }

    public string FilePath { get; private set; }

    /// <summary>
    /// Appends the text that GetAllMessages returns for the inner exception on a new line, unless
    /// that text is empty or equal to the message. For example, "Access Denied - x" with inner text
    /// "y" gives "Access Denied - x\r\ny". When the message already equals the inner text, it
    /// appears only once.
    /// </summary>
    private static string GetMessage(string message, Exception inner)
    {
      var result = message;

      if (inner != null)
      {
        string childMessages = inner.GetAllMessages();
        if (childMessages.IsNotEmpty() && childMessages != result)
          result =
            result + "\r\n" + childMessages;
      }

      return result;
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class AccountDisabledException : FileException
  {
    public AccountDisabledException(string message, string path)
      : base(message, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class AccountLockedOutException : FileException
  {
    public AccountLockedOutException(string message, string path)
      : base(message, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class AttachedDeviceFailureException : FileException
  {
    public AttachedDeviceFailureException(string message, string path)
      : base(message, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class AuthorizationException : FileException
  {
    /// <summary>
    /// The parameters come in the order (message, path, ex) and are reordered into the base's
    /// (message, inner, path).
    /// </summary>
    public AuthorizationException(string message, string path, Exception ex)
      : base(message, ex, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class BadNetworkResponseException : FileException
  {
    public BadNetworkResponseException(string message, string path)
      : base(message, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class CannotAccessFileException : FileException
  {
    public CannotAccessFileException(string message, string path)
      : base(message, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class ComputerNotFoundException : RunnerException
  {
    public ComputerNotFoundException(Exception inner)
      : base("Computer name could not be found", inner)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class ConnectionAbortedException : FileException
  {
    public ConnectionAbortedException(string message, string path)
      : base(message, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class DiskFullException : FileException
  {
    public DiskFullException(string message, string path)
      : base(message, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class DuplicateNameException : FileException
  {
    /// <summary>
    /// Takes only a path; the message is fixed.
    /// </summary>
    public DuplicateNameException(string path)
      : base("Duplicate computer name", path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class ExeMachineTypeMismatchException : RunnerException
  {
    public ExeMachineTypeMismatchException()
      : base("The executable is not compatible with the version of Windows you're running", null)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class ExtendedNetworkException : FileException
  {
    public ExtendedNetworkException(string message, string path)
      : base(message, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class FileAuthenticationException : FileException
  {
    public FileAuthenticationException(string message, string path)
      : base(message, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class FileInUseException : FileException
  {
    public FileInUseException(string message, Exception inner, string path)
      : base(message, inner, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class InsufficientPrivilegesException : RunnerException
  {
    /// <summary>
    /// The message is the system text that Win32Exception produces for code 1314, so its wording
    /// comes from the operating system rather than from this code.
    /// </summary>
    public InsufficientPrivilegesException()
      : base(new Win32Exception(1314).Message, null)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class InsufficientResourcesException : FileException
  {
    public InsufficientResourcesException(string message, Exception inner, string path)
      : base(message, inner, path)
    {
    }
  }

  [Serializable]
  [PublicAPI]
  public sealed class InvalidModuleTypeException : RunnerException
  {
    /// <summary>
    /// Carries no inner exception; the message is fixed.
    /// </summary>
    public InvalidModuleTypeException()
      : base("Program is not a valid Win32 application", null)
    {
    }
  }
}

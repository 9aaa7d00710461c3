namespace QuabeNix.Remote.Agent
{
  using JetBrains.Annotations;


  /// <summary>The target's Windows version: its major version times 100 plus its minor version.</summary>
  [PublicAPI]
  public enum OperatingSystemVersion
  {
    Unknown = 0,
    Windows2000 = 500,
    WindowsXP = 501,
    WindowsServer2003 = 502,
    WindowsVista = 600,
    Windows7 = 601,
    Windows8 = 602,
    Windows81 = 603,
    Windows10 = 1000
  }


  internal sealed class TargetDetails
  {
    [NotNull]
    private readonly Status _status;

    public TargetDetails([NotNull] Status status)
    {
      _status = status;
    }

    [NotNull]
    public Status Status
    {
      get
      {
        return _status;
      }
    }

    public bool IsDotNetInstalled { get; set; }

    public OperatingSystemVersion OsVersion { get; set; }

    [CanBeNull]
    public string ExecDirectory { get; set; }

    public bool ExecDirectoryExists { get; set; }

    [CanBeNull]
    public string TargetDirectory { get; set; }
  }
}

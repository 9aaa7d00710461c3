/*
 * Process-wide singleton that holds the target service directory and share path as database-backed
 * settings. In free license mode the directory is pinned to its default. Initialize copies the
 * values into a RemoteRunnerSettings, substituting the default directory and an empty share path
 * in free mode, while the stored values stay as they are.
 */
namespace QuabeNix.Remote.Agent
{
  using QuabeNix.Data;
  using QuabeNix.License;

  using JetBrains.Annotations;

  using QuabeNix;

  
  public class TargetServiceSettings
  {
    [NotNull]
    private static readonly TargetServiceSettings _current;

    [NotNull]
    private readonly StringDatabaseSetting _remoteDirectory =
      DatabaseManager.CreateStringSetting("TargetService.Directory", DefaultrRemoteDirectory, ValidateDirectory);

    [NotNull]
    private readonly StringDatabaseSetting _sharePath =
      DatabaseManager.CreateStringSetting("TargetService.SharePath", "");

    static TargetServiceSettings()
    {
      _current = new TargetServiceSettings();
    }

    private TargetServiceSettings()
    {
      // The subscription lasts for the singleton's lifetime. When the license switches to free
      // mode, the stored directory is reset to the default.
      ProductLicense.Current.LicenseChanged.Published += LicenseChanged;
    }

    [NotNull]
    public static TargetServiceSettings Current
    {
      get
      {
        return _current;
      }
    }

    [NotNull]
    public StringDatabaseSetting RemoteDirectory
    {
      get
      {
        return _remoteDirectory;
      }
    }

    [NotNull]
    public StringDatabaseSetting SharePath
    {
      get
      {
        return _sharePath;
      }
    }

    [NotNull]
    public static string DefaultrRemoteDirectory
    {
      get
      {
        return RemoteRunnerSettings.DefaultRemoteDirectory;
      }
    }

    public void Initialize(RemoteRunnerSettings settings)
    {
      // Free mode overrides only the values passed out here; the stored settings keep their own
      // values.
      settings.RemoteDirectory =
        ProductLicense.Current.IsFreeMode ? DefaultrRemoteDirectory : RemoteDirectory.Value.AsString();

      settings.SharePath =
        ProductLicense.Current.IsFreeMode ? "" : SharePath.Value.AsString();
    }

    private void LicenseChanged()
    {
      if (ProductLicense.Current.IsFreeMode)
        _remoteDirectory.Value = DefaultrRemoteDirectory;
    }

    public void ResetDefault()
    {
      RemoteDirectory.Value =
        DefaultrRemoteDirectory;
    }

    private static void ValidateDirectory(string value)
    {
      if (ProductLicense.Current.IsFreeMode)
      {
        if (value != DefaultrRemoteDirectory)
        {
          throw new ProModeRequiredException("Pro Mode is required to change target service settings");
        }
      }

      RemoteRunnerSettings.ValidateDirectory(value.AsString());
    }
  }
}

namespace QuabeNix.ZALVOTODeploy;

/// <summary>
/// Enumerates the valid sources for DeploymentRetryQueueSettings.
/// </summary>
public enum RetryQueueSettingsInheritedFrom
{
    /// <summary>
    /// Settings will be inherited from Preferences.
    /// </summary>
    [EnumDisplay( "Preferences" )]
    Preferences,
    /// <summary>
    /// Settings will be inherited from a single package.
    /// </summary>
    [EnumDisplay( "package" )]
    SinglePackage,
    /// <summary>
    /// Settings will be inherited from multiple packages.
    /// </summary>
    [EnumDisplay( "package(s)" )]
    MultiplePackages
}

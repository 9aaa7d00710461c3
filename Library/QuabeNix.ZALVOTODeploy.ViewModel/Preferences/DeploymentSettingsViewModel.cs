namespace QuabeNix.ZALVOTODeploy.Preferences
{
    /// <summary>
    /// The deployment settings, as the console shows them; their preferences page names this type.
    /// </summary>
    public sealed class DeploymentSettingsViewModel : NotifyObject
    {
    }
}

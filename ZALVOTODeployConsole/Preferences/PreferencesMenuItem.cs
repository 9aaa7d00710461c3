namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using QuabeNix.Controls;
    using QuabeNix.Preferences;
    using QuabeNix.Resources.OptionsMenu;

    /// <summary>
    /// Options → Preferences: opens the preferences window on the deployment settings.
    /// </summary>
    public sealed class PreferencesMenuItem : OptionMenuItem
    {
        public PreferencesMenuItem()
            : base(new RelayCommand<object>(parameter => PreferencesWindow.Open<DeploymentSettingsViewModel>()), DeployAppStrings.Preferences_Menu)
        {
        }

        public override OptionsGroupIds Group => OptionsGroupIds.General;

        public override int SortOrder => 0;
    }
}

namespace QuabeNix.ZALVOTODeploy.Preferences
{
    /// <summary>
    /// The printing settings, as the preferences window shows them.
    /// </summary>
    public sealed class DeployPrintingSettingsViewModel
    {
        [NotNull]
        public static DeployPrintingSettingsViewModel Current { get; } = new DeployPrintingSettingsViewModel();

        public bool IsInColor
        {
            get { return PrintingSettings.Current.IsInColor; }
            set { PrintingSettings.Current.IsInColor = value; }
        }
    }
}

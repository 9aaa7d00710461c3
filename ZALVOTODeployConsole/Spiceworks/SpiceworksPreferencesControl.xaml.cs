using System;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;
using QuabeNix.Preferences;
using QuabeNix.ZALVOTODeploy.Preferences;

namespace QuabeNix.ZALVOTODeploy.Spiceworks
{
    /// <summary>
    /// The Spiceworks preferences: the server's address and syncing the cache with it.
    /// </summary>
    [PreferencesPanel(typeof(SpiceworksSettingsViewModel))]
    internal sealed partial class SpiceworksPreferencesControl : UserControl
    {
        public SpiceworksPreferencesControl()
        {
            InitializeComponent();
        }

        private void SyncButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();
                SpiceworksSettingsViewModel.Current.SyncGroups();
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }
    }
}

/*
 * Preferences panel for performance settings whose two links open other preference pages:
 * repository settings and deployment settings.
 */
using QuabeNix.Controls;
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using QuabeNix.Preferences;
    using static QuabeNix.Controls.Prompt;
    using ZALVOTODeploy;

    [PreferencesPanel( typeof( PerformanceSettingsViewModel ) )]
    sealed partial class PerformancePreferencesControl : AAUserControl
    {
        public PerformancePreferencesControl() {
            InitializeComponent();
        }

        private void RepositoryLink_Click( object sender, RoutedEventArgs e ) {
            try {
                // The wait pointer is shown before the repository page opens. Any exception from
                // opening it becomes a warning prompt rather than leaving the click handler.
                ShowWaitPointer();
                PreferencesWindow.Open<RepositorySettingsViewModel>();
            }
            catch( System.Exception ex ) {
                Warning( ex );
            }
        }

        private void OfflineSettingsNote_Click( object sender, RoutedEventArgs e ) { PreferencesWindow.Open<DeploymentSettingsViewModel>(); }
    }
}

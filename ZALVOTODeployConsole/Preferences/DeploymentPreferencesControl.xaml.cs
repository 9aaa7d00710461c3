/*
 * Preferences panel tied by attribute to the deployment settings view model. It exposes a
 * localised title and a link that opens a documentation redirect.
 */
using QuabeNix;
using QuabeNix.Controls;
using QuabeNix.Preferences;
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;
using Application = DevExpress.Xpf.Core.ApplicationThemeHelper;

using Documentation = QuabeNix.Application.Documentation;

namespace QuabeNix.ZALVOTODeploy.Preferences {
    using ZALVOTODeploy;

    [PreferencesPanel( typeof( DeploymentSettingsViewModel ) )]
    sealed partial class DeploymentPreferencesControl : AAUserControl {
        public DeploymentPreferencesControl() {
            InitializeComponent();
        }

        [UsedImplicitly] public string Title => DeployAppStrings.Deployments_Header;

        /// <summary>
        /// Opens the documentation page behind a fixed redirect key.
        /// </summary>
        private void Inventorylink_Click( object sender, RoutedEventArgs e ) { Documentation.OpenRedirect( "productinfo-pdqinventory" ); }
    }
}

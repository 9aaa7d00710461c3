/*
 * Preferences panel tied by attribute to the target filters settings view model; the code-behind
 * only loads the markup.
 */
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using QuabeNix.Preferences;
    using ZALVOTODeploy;

    [PreferencesPanel(typeof(TargetFiltersSettingsViewModel))]
    sealed partial class TargetFiltersPreferencesControl : AAUserControl
    {
        public TargetFiltersPreferencesControl()
        {
            InitializeComponent();
        }
    }
}

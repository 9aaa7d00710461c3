/*
 * Preferences panel control tagged with PreferencesPanel for InterfaceSettingsViewModel, whose
 * constructor only builds its designer layout.
 */
using QuabeNix.Controls;
using QuabeNix.Preferences;
using DevExpress.Mvvm;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
   [PreferencesPanel(typeof(InterfaceSettingsViewModel))]
   internal sealed partial class InterfacePreferencesControl : AAUserControl
   {
      public InterfacePreferencesControl()
      {
         InitializeComponent();
      }
   }
}

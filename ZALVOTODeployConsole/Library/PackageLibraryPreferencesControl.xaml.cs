/*
 * Preferences panel tied to the package library settings view model by its attribute; the
 * code-behind only loads the markup.
 */
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Library
{
    using System.Xml.Serialization;
    using QuabeNix.Preferences;
    using Subscription;

    [PreferencesPanel( typeof( PackageLibrarySettingsViewModel ) )]
    public partial class PackageLibraryPreferencesControl : AAUserControl
    {
        public PackageLibraryPreferencesControl()
        {
            InitializeComponent();
        }
    }
}

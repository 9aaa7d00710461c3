/*
 * Code-behind for a settings control that only loads its markup through InitializeComponent and
 * adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
    /// <summary>
    /// Interaction logic for ExportPackageSettingsControl.xaml
    /// </summary>
    public partial class ExportPackageSettingsControl : UserControl
    {
        public ExportPackageSettingsControl()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the scan step editor that loads its markup and handles a click by opening the
 * inventory integration's preferences with the "PerformanceSettings" argument.
 */
using System.Windows;
using System.Windows.Controls;
using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

namespace QuabeNix.ZALVOTODeploy.Packages.Steps
{
    public partial class ScanStepEditor
    {
        public ScanStepEditor()
        {
            InitializeComponent();
        }

        private void OpenInventoryPreferences_OnClick(object sender, RoutedEventArgs e)
        {
            ZALVOTOInventoryIntegration.OpenPreferences("PerformanceSettings");
        }
    }
}

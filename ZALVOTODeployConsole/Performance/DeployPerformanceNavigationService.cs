/*
 * Maps performance preference locations to actions that open a settings page in the preferences
 * window or jump to the deployments list. The constructor registers one handler per location with
 * the base service. HandOff passes a location on to the inventory integration's navigation
 * instead.
 */
#region Using Directives

using QuabeNix.Controls;
using QuabeNix.Performance;
using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;
using QuabeNix.ZALVOTODeploy.Preferences;
using QuabeNix.Preferences;
using QuabeNix.Bars;

#endregion

namespace QuabeNix.ZALVOTODeploy.Performance
{
    internal sealed class DeployPerformanceNavigationService : PerformanceNavigationService
    {
        #region Constructors

        public DeployPerformanceNavigationService()
        {
            Register(PerformancePreferenceLocation.Performance, () => PreferencesWindow.Open<PerformanceSettingsViewModel>());
            // Package disk, package commit and target list all open the same deployment settings
            // page.
            Register(PerformancePreferenceLocation.PackageDisk, () => PreferencesWindow.Open<DeploymentSettingsViewModel>());
            Register(PerformancePreferenceLocation.PackageCommit, () => PreferencesWindow.Open<DeploymentSettingsViewModel>());
            Register(PerformancePreferenceLocation.TargetList, () => PreferencesWindow.Open<DeploymentSettingsViewModel>());
            // Central server and background service share the server service settings page.
            Register(PerformancePreferenceLocation.CentralServer, () => PreferencesWindow.Open<Services.ServerServiceViewModel>());
            Register(PerformancePreferenceLocation.BackgroundService, () => PreferencesWindow.Open<Services.ServerServiceViewModel>());
            // My deployments is not a settings page: it navigates the main window to the
            // all-deployments node.
            Register(PerformancePreferenceLocation.MyDeployments, GoToAllDeployments);
        }

        #endregion

        #region Methods

        protected override void HandOff(PerformancePreferenceLocation location) => ZALVOTOInventoryIntegration.GoToPerformanceLocation(location);

        private static void GoToAllDeployments()
        {
            // The window is activated before the node is selected.
            App.MainWindow.FullyActivate();
            App.MainWindow.GotoNode(Deployments.AllDeploymentsViewModel.Current.Node);
        }

        #endregion
    }
}

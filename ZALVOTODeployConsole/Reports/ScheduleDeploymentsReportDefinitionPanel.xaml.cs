/*
 * Code-behind for the schedule-deployments report definition panel; it only loads its XAML.
 */
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Reports
{
    public partial class ScheduleDeploymentsReportDefinitionPanel
    {
        public ScheduleDeploymentsReportDefinitionPanel()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the panel that the ReportSourcePanel attribute pairs with schedule detail report
 * definitions.
 */
using QuabeNix.Reports;
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Reports
{
    [ReportSourcePanel(typeof(ScheduleDetailReportDefinitionViewModel))]
    public partial class ScheduleReportDefinitionPanel
    {
        public ScheduleReportDefinitionPanel()
        {
            InitializeComponent();
        }

        private void ScheduleReportDefinitionPanel_OnLoaded(object sender, RoutedEventArgs e)
        {
            // On load the name box takes focus with its text selected, so typing replaces the
            // current name.
            NameBox.Focus();
            NameBox.SelectAll();
        }
    }
}

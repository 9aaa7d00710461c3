/*
 * Code-behind for the definition panel that the ReportSourcePanel attributes pair with three view
 * model types: deployment detail reports, deployment detail report notifications and
 * schedule-deployments detail report notifications. Its only logic is rejecting an empty name.
 */
using QuabeNix.Reports;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Reports
{
    [ReportSourcePanel(typeof(DeploymentDetailReportDefinitionViewModel))]
    [ReportSourcePanel(typeof(DeploymentDetailReportNotificationDefinitionViewModel))]
    [ReportSourcePanel(typeof(ScheduleDeploymentsDetailReportNotificationDefinitionViewModel))]
    public partial class DetailReportDefinitionPanel
    {
        public DetailReportDefinitionPanel()
        {
            InitializeComponent();
        }

        private void NameBox_OnValidate(object sender, ValidationEventArgs e)
        {
            // An empty value, after conversion to a string, fails validation with the localized
            // empty-name message; any non-empty value passes with no further checks.
            var value = e.Value.AsString();

            e.IsValid = value.IsNotEmpty();
            if (!e.IsValid)
            {
                e.SetError(DeployAppStrings.Error_Name_Cannot_Be_Empty);
            }
        }
    }
}

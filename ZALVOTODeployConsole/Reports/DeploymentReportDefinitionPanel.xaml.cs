/*
 * Code-behind for a deployment report definition panel; it rejects an empty name in the name
 * editor and exposes its data context as a deployment detail report view model.
 */
using System.Windows;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;

namespace QuabeNix.ZALVOTODeploy.Reports
{
    public partial class DeploymentReportDefinitionPanel
    {
        public DeploymentReportDefinitionPanel()
        {
            InitializeComponent();
        }

        private void NameBox_OnValidate(object sender, ValidationEventArgs e)
        {
            // The editor value is turned into a string first; an empty result fails validation and
            // shows the localized empty-name message.
            string value = e.Value.AsString();

            e.IsValid = value.IsNotEmpty();
            if (!e.IsValid)
            {
                e.SetError(DeployAppStrings.Error_Name_Cannot_Be_Empty);
            }
        }

        /// <summary>
        /// The as cast gives null whenever the data context is some other type.
        /// </summary>
        private DeploymentDetailReportDefinitionViewModelBase DeploymentReportDefinition => DataContext as DeploymentDetailReportDefinitionViewModelBase;
    }
}

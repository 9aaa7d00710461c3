/*
 * Defines a narrow boolean grid column bound to a schedule's enabled flag. The column is hidden by
 * default. Once the column has loaded, its cell template is replaced with a template from the
 * schedule-list resources.
 */
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Schedules {

    public class ScheduleEnabledColumn : QuabeNix.DevEx.GridColumnBoolean {

        #region Constructor

        public ScheduleEnabledColumn() {
            Loaded += This_Loaded;

            Width = 25;
            Binding = ScheduleViewModel.IsEnabledProperty.Binding();

            Name = "EnabledColumn";
            Header = DeployAppStrings.Column_Enabled;

            this.Visible = false; // Default to hidden.
        }

        private void This_Loaded(object sender, RoutedEventArgs e) {
            // Override the EditorTemplate the base uses.
            CellTemplate = ScheduleListResources.ScheduleEnabledColumn_CellTemplate;
        }
        #endregion
    }
}

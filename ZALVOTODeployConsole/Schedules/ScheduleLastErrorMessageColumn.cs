/*
 * Sets up a grid column that binds to each schedule's last error and takes its display template
 * from ScheduleListResources once the column has loaded.
 */
using System.Windows;
using System.Windows.Data;
using QuabeNix.DevEx;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    public class ScheduleLastErrorMessageColumn : TableGridColumn
    {
        public ScheduleLastErrorMessageColumn()
        {
            Loaded += This_Loaded;

            // The binding path comes from the view model's registered property name, so renaming
            // LastErrorProperty carries through here.
            Binding = new Binding( ScheduleViewModel.LastErrorProperty.Name );
            Name    = "LastErrorMessageColumn";
            Header  = DeployAppStrings.Column_Last_Error;
            
            Width   = 300;
        }

        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            DisplayTemplate = ScheduleListResources.ScheduleLastErrorMessageColumn_DisplayTemplate;
        }
    }
}

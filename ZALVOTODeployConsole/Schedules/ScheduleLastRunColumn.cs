/*
 * Sets up the last-run grid column, which shows a cell template for the elapsed-time display text
 * but sorts rows by the underlying LastRunElapsed value through a custom sort handler.
 */
using System;
using System.Windows;
using System.Windows.Data;
using QuabeNix.DevEx;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    public class ScheduleLastRunColumn : TableGridColumn
    {
        public ScheduleLastRunColumn()
        {
            Loaded += This_Loaded;

            Binding  = new Binding( ScheduleViewModel.LastRunElapsedDisplayProperty.Name );
            Name     = "LastRunColumn";
            Header   = DeployAppStrings.Column_Last_Run;
            
            Width    = 120;
            // Custom sort mode is what makes the grid raise CustomColumnSort, so
            // OnCustomColumnSort is only consulted while this is set.
            SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            
            CustomColumnSort.Published += OnCustomColumnSort;
        }

        private void OnCustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            var firstViewModel  = e.Row1 as ScheduleViewModel;
            var secondViewModel = e.Row2 as ScheduleViewModel;

            // If either row is not a ScheduleViewModel, Handled stays false and the grid falls
            // back to its own comparison.
            if ( firstViewModel != null && secondViewModel != null )
            {
                // The comparison is negated, so an ascending sort puts the largest elapsed value
                // first: with 5 and 10, CompareTo gives -1, Result becomes 1, and the 5 row sorts
                // after the 10 row.
                e.Result  = -firstViewModel.LastRunElapsed.CompareTo( secondViewModel.LastRunElapsed );
                e.Handled = true;
            }
        }

        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            CellTemplate = ScheduleListResources.ScheduleLastRunColumn_CellTemplate;
        }
    }
}

/*
 * Defines a grid column that shows a schedule's next-run display text but sorts rows by the
 * next-run elapsed value through a custom comparison, with the cell template applied once the
 * column loads.
 */
using System;
using System.Windows;
using System.Windows.Data;
using QuabeNix.DevEx;
using QuabeNix.ZALVOTODeploy;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using DevExpress.XtraGrid;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    /// <summary>
    /// <see cref="TableGridColumn"/> that specifies a <see cref="ScheduleViewModel.NextRunElapsedDisplayProperty"/> binding and cell
    /// template.
    /// </summary>
    public class ScheduleNextRunColumn : TableGridColumn
    {
        /// <summary> Creates a new <see cref="ScheduleNextRunColumn"/> </summary>
        public ScheduleNextRunColumn()
        {
            Loaded += This_Loaded;
            Binding = new Binding(ScheduleViewModel.NextRunElapsedDisplayProperty.Name);
            Name = "NextRunColumn";
            Header = DeployAppStrings.Column_Next_Run;
            Width = 120;
            // Custom sort mode makes the grid defer row comparison to the handler subscribed to
            // CustomColumnSort below.
            SortMode = ColumnSortMode.Custom;
            AllowSorting = DevExpress.Utils.DefaultBoolean.True;

            CustomColumnSort.Published += OnCustomColumnSort;
        }


        private void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            var vm1 = e.Row1 as ScheduleViewModel;
            var vm2 = e.Row2 as ScheduleViewModel;

            var ts1 = vm1?.NextRunElapsed;
            var ts2 = vm2?.NextRunElapsed;

            // A row without a value compares ahead of one with a value, and two missing values
            // compare equal.
            if (ts1 is null || ts2 is null)
            {
                e.Result = ts1 is null ? -1 : 1;
                if (ts1 == ts2)
                    e.Result = 0;

                e.Handled = true;
                return;
            }

            // Negated so larger elapsed values come first: for 5 and 10 minutes CompareTo gives
            // -1, so Result is 1 and the 10-minute row leads.
            e.Result = -ts1.Value.CompareTo(ts2);
            e.Handled = true;
        }


        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            CellTemplate = ScheduleListResources.ScheduleNextRunColumn_CellTemplate;
        }
    }
}

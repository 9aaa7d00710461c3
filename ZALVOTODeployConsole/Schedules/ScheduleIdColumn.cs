using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.Grid.Printing;
using DevExpress.XtraGrid;
using QuabeNix.DevEx;
using QuabeNix.ZALVOTODeploy;
using System.Windows.Data;
using DevExpress.Xpf.Editors.Native;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    /// <summary>
    /// <see cref="TableGridColumn"/> with a <see cref="GridColumn.CellTemplate"/> that displays an icon 
    /// and the schedule ID.
    /// </summary>
    internal class ScheduleIdColumn : TableGridColumn
    {
        /// <summary>
        /// Creates a new <see cref="ScheduleIdColumn"/>.
        /// </summary>
        public ScheduleIdColumn()
        {
            // The cell template is assigned on load instead of here, so the template resource is
            // fetched only after the column has loaded.
            Loaded += This_Loaded;

            Binding = new Binding(ScheduleViewModel.IdProperty.Name);
            Width = 75;
            Header = DeployAppStrings.Column_ID;
            Name = "ScheduleIdColumn";

            //Do not set SortIndex in xaml before SortOrder
            SortIndex = 0;
            // With SortIndex 0, ID is the primary sort key and starts in ascending order.
            SortOrder = ColumnSortOrder.Ascending;

            AllowSorting = DevExpress.Utils.DefaultBoolean.True;
        }


        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            CellTemplate = ScheduleListResources.ScheduleIdColumn_CellTemplate;
        }
    }
}

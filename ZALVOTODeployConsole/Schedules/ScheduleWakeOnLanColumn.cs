/*
 * Grid column showing each schedule's Wake-on-LAN setting through the OfflineStatus.TryWol_Display
 * path, sorted by displayed text.
 */
namespace QuabeNix.ZALVOTODeploy.Schedules {

    public class ScheduleWakeOnLanColumn : QuabeNix.DevEx.TableGridColumn {

        public ScheduleWakeOnLanColumn() {
            Binding = base.BindingHelper("OfflineStatus.TryWol_Display");
            Header = DeployAppStrings.Column_Wake_On_LAN;

            Name = "WakeOnLanColumn";
            SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            Width = 100;
        }
    }
}

/*
 * Grid column showing each schedule's ping-before-deployment setting through the
 * OfflineStatus.UsePing_Display path, sorted by displayed text rather than an underlying value.
 */
namespace QuabeNix.ZALVOTODeploy.Schedules {

    public class SchedulePingBeforeDeploymentColumn : QuabeNix.DevEx.TableGridColumn {

        public SchedulePingBeforeDeploymentColumn() {
            Binding = base.BindingHelper("OfflineStatus.UsePing_Display");
            Header = DeployAppStrings.Column_Ping_Before_Deployment;

            Name = "PingBeforeDeploymentColumn";
            SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            Width = 100;
        }
    }
}

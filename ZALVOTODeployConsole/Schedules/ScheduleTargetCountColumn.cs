using System.Windows.Data;
using QuabeNix.DevEx;
using QuabeNix.ZALVOTODeploy;
using DevExpress.Xpf.Grid;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    /// <summary>
    /// <see cref="TableGridColumn"/> that specifies a <see cref="ScheduleViewModel.Targets"/> count binding.
    /// </summary>
    public class ScheduleTargetCountColumn : TableGridColumn
    {
        /// <summary>
        /// Creates a new <see cref="ScheduleTargetCountColumn"/>.
        /// </summary>
        public ScheduleTargetCountColumn()
        {
            // The path reaches through Targets to its Count, so the cell shows how many targets
            // the schedule has.
            Binding = new Binding("Targets.Count");
            Header = DeployAppStrings.Column_Targets;
            Name = "TargetCountColumn";
            Width = 60;
        }
    }
}

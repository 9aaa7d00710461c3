using QuabeNix.DevEx;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    /// <summary> A collection of selected schedules displayed in the grid. </summary>
    public class SelectedSchedulesCollection : TableGridSelectedObjects<ScheduleViewModel>
    {
        /// <summary> Creates a new <see cref="SelectedSchedulesCollection"/> </summary>
        public SelectedSchedulesCollection()
        {
            // Selection changes in the schedules grid are logged.
            LogSelectionChanged = true;
        }
    }
}

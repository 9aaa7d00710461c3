/*
 * Closes the generic TableGridSelectedObjects over ScheduleComputerViewModel, adding no members.
 */
using QuabeNix.DevEx;
namespace QuabeNix.ZALVOTODeploy.Schedules {
    public class SelectedScheduleComputersCollection : TableGridSelectedObjects<ScheduleComputerViewModel> {}
}

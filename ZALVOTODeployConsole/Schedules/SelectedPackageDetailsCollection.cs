/*
 * Closes the generic TableGridSelectedObjects over SchedulePackageViewModel, adding no members.
 */
using QuabeNix.DevEx;
namespace QuabeNix.ZALVOTODeploy.Schedules {
    public class SelectedPackageDetailsCollection : TableGridSelectedObjects<SchedulePackageViewModel> {}
}

/*
 * Declares the routed UI commands for schedule actions, each created through
 * GeneralCommands.NewCommand under this type.
 */
using System.Windows.Input;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Schedules
{

  public static class ScheduleCommands {

    [NotNull] public static readonly RoutedUICommand NewSchedule =
      GeneralCommands.NewCommand(typeof(ScheduleCommands), nameof(NewSchedule), null, true);

    [NotNull] public static readonly RoutedUICommand AttachSchedule =
      GeneralCommands.NewCommand(typeof(ScheduleCommands), nameof(AttachSchedule), null, true);

    /// <summary>
    /// Registered under the name "AttachPackage", which differs from the field name.
    /// </summary>
    [NotNull] public static readonly RoutedUICommand AttachPackages =
      GeneralCommands.NewCommand(typeof(ScheduleCommands), "AttachPackage", null, true);
     
    [NotNull] public static readonly RoutedUICommand DetachSchedule =
      GeneralCommands.NewCommand(typeof(ScheduleCommands), nameof(DetachSchedule), null, true);

    [NotNull] public static readonly RoutedUICommand StartSchedule =
      GeneralCommands.NewCommand(typeof(ScheduleCommands), nameof(StartSchedule), null, true);

    [NotNull] public static readonly RoutedUICommand DeployOnce =
      GeneralCommands.NewCommand(typeof(ScheduleCommands), nameof(DeployOnce), null, true);
  }
}

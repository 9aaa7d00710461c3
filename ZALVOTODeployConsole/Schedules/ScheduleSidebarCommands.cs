/*
 * Holds the routed command the schedule sidebar raises to add a schedule, created through
 * GeneralCommands.NewCommand.
 */
using System.Windows.Input;
#nullable enable annotations

namespace QuabeNix.ZALVOTODeploy.Schedules {

    internal static class ScheduleSidebarCommands {

        [NotNull]
        public static readonly RoutedUICommand AddSchedule = GeneralCommands.NewCommand(typeof(ScheduleSidebarCommands), nameof(AddSchedule));
    }
}

using System.Windows.Input;
using QuabeNix.ZALVOTODeploy.Schedules;

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// The deploy commands that the schedule pages' XAML names here: the same commands as ScheduleCommands'.
    /// </summary>
    public static class DeployCommands
    {
        [NotNull]
        public static readonly RoutedUICommand DeployOnce = ScheduleCommands.DeployOnce;
    }
}

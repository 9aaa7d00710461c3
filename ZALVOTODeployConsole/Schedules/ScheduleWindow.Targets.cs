namespace QuabeNix.ZALVOTODeploy.Schedules
{
    using QuabeNix.ZALVOTODeploy.Targets;

    internal sealed partial class ScheduleWindow
    {
        /// <summary>
        /// The targets of the edited schedule, which the window's TargetsEditor edits.
        /// </summary>
        TargetsViewModel ITargetEditorWindow.Targets => Schedule?.TargetsEditorTargets;
    }
}

namespace QuabeNix.ZALVOTODeploy.Targets
{
    internal sealed partial class TargetListWindow
    {
        /// <summary>
        /// The computers of the edited list, which the window's TargetsEditor edits.
        /// </summary>
        TargetsViewModel ITargetEditorWindow.Targets => TargetList?.Targets;
    }
}

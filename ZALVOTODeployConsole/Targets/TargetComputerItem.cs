using System.Windows.Input;
using QuabeNix.ZALVOTODeploy.Deployments;

namespace QuabeNix.ZALVOTODeploy.Targets
{
    /// <summary>
    /// The commands of a target computer in a TargetsEditor.
    /// </summary>
    internal static class TargetComputerItem
    {
        /// <summary>
        /// Starts the targets at the step that the menu item chose.
        /// </summary>
        [NotNull]
        public static RoutedUICommand SetStartingStep => DeploymentCommands.SetStartingStep;
    }
}

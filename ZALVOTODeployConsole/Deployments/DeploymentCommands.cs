using System.Windows.Input;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    /// <summary>
    /// The deployment pages' and window's commands: the console's commands of the same purpose, so that the
    /// toolbar's menu items reach the handlers that these pages bind.
    /// </summary>
    internal static class DeploymentCommands
    {
        [NotNull]
        public static RoutedUICommand Redeploy => ConsoleCommands.Redeploy;

        [NotNull]
        public static RoutedUICommand RedeployToFailed => ConsoleCommands.RedeployToFailed;

        [NotNull]
        public static RoutedUICommand Abort => ConsoleCommands.Abort;

        [NotNull]
        public static RoutedUICommand OpenDeploymentStatus => ConsoleCommands.OpenDeploymentStatus;

        [NotNull]
        public static RoutedUICommand OpenPackage => ConsoleCommands.OpenPackage;

        [NotNull]
        public static RoutedUICommand SetDeploymentUser => ConsoleCommands.SetDeploymentUser;

        /// <summary>
        /// Starts the chosen targets at a step of the package.
        /// </summary>
        [NotNull]
        public static readonly RoutedUICommand SetStartingStep = GeneralCommands.NewCommand(typeof(DeploymentCommands), nameof(SetStartingStep));
    }
}

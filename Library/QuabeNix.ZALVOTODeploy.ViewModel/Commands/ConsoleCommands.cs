namespace QuabeNix.ZALVOTODeploy.Commands.ConsoleCommands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using QuabeNix.ZALVOTODeploy.Deployments;

    /// <summary>
    /// Redeploys computers of deployments: a new deployment of each one's package to its chosen computers, which
    /// the deployment window is opened on, as the console's Redeploy command does.
    /// </summary>
    public static class Redeploy
    {
        [NotNull]
        public static readonly RoutedUICommand Command = GeneralCommands.NewCommand(typeof(Redeploy), nameof(Redeploy));

        public static bool CanExecute([NotNull] IEnumerable<DeploymentComputerViewModel> computers, [CanBeNull] IInputElement target)
        {
            var packages = computers.Select(item => item.Deployment.ActualPackage).ToList();
            return packages.Any() && packages.All(item => item != null && item.CanDeploy);
        }

        public static void Execute([NotNull] IEnumerable<DeploymentComputerViewModel> computers, [CanBeNull] IInputElement target)
        {
            foreach (var deployment in computers.GroupBy(item => item.Deployment))
            {
                DeploymentViewModel.CommandHandlers.PromptToStart(new DeploymentViewModel(deployment.Key, deployment.ToList()));
            }
        }
    }

    /// <summary>
    /// Aborts the chosen computers of a deployment.
    /// </summary>
    public static class Abort
    {
        [NotNull]
        public static readonly RoutedUICommand Command = GeneralCommands.NewCommand(typeof(Abort), nameof(Abort));
    }

    /// <summary>
    /// Opens the output of a deployment's computer.
    /// </summary>
    public static class OpenOutput
    {
        [NotNull]
        public static readonly RoutedUICommand Command = GeneralCommands.NewCommand(typeof(OpenOutput), nameof(OpenOutput));
    }
}

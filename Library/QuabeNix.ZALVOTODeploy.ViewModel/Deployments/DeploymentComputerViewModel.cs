namespace QuabeNix.ZALVOTODeploy.Deployments
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A computer of a saved deployment: how far it got and the error it ended with.
    /// </summary>
    public sealed class DeploymentComputerViewModel : NotifyObject
    {
        public DeploymentComputerViewModel([NotNull] DeploymentViewModel deployment, [NotNull] DeploymentComputer model)
        {
            Deployment = deployment;
            Model = model;
        }

        [NotNull]
        public DeploymentViewModel Deployment { get; }

        [NotNull]
        public DeploymentComputer Model { get; }

        [NotNull]
        public string Name => Model.Name;

        public bool IsFailed => Model.IsFailed;
    }

    /// <summary>
    /// Reads the computers of saved deployments.
    /// </summary>
    public sealed class DeploymentComputerClient
    {
        [NotNull]
        public static DeploymentComputerClient Current { get; } = new DeploymentComputerClient();

        [NotNull]
        public List<DeploymentComputer> OpenAllForDeployment([CanBeNull] DeploymentId id)
        {
            return (id == null ? null : Deployment.Open(id))?.Computers.ToList() ?? new List<DeploymentComputer>();
        }
    }
}

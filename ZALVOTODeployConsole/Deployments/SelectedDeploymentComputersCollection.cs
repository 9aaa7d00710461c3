/*
 * A table-grid selected-objects collection typed to deployment computer view models.
 */
using QuabeNix.DevEx;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    internal class SelectedDeploymentComputersCollection : TableGridSelectedObjects<DeploymentComputerViewModel>
    {
        public SelectedDeploymentComputersCollection() : base() { }
    }
}

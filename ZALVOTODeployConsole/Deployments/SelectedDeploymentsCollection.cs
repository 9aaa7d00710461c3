/*
 * A table-grid selected-objects collection typed to deployment view models.
 */
using QuabeNix.DevEx;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    internal class SelectedDeploymentsCollection : TableGridSelectedObjects<DeploymentViewModel>
    {
        public SelectedDeploymentsCollection() : base() { }
    }
}

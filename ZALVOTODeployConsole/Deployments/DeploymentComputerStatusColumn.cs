using QuabeNix.DevEx;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    /// <summary>
    /// The status column of the deployment computer list: sorted through the list's custom sort, which puts the
    /// queued computers in their order.
    /// </summary>
    internal sealed class DeploymentComputerStatusColumn : TableGridColumn
    {
        public DeploymentComputerStatusColumn()
        {
            AllowSorting = DevExpress.Utils.DefaultBoolean.True;
        }
    }
}

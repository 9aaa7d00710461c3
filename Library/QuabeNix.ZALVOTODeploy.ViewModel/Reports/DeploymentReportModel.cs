namespace QuabeNix.ZALVOTODeploy.Reports
{
    using QuabeNix.ZALVOTODeploy.Deployments;

    /// <summary>
    /// A deployment as a report reads it.
    /// </summary>
    public sealed class DeploymentReportModel
    {
        public DeploymentReportModel([NotNull] DeploymentViewModel deployment)
        {
            Deployment = deployment;
        }

        [NotNull]
        public DeploymentViewModel Deployment { get; }
    }
}

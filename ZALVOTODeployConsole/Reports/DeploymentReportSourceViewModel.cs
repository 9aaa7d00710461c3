namespace QuabeNix.ZALVOTODeploy.Reports
{
    using QuabeNix.Output;

    /// <summary>
    /// The deployments report that a list offers to print.
    /// </summary>
    public sealed class DeploymentReportSourceViewModel : ReportSourceViewModel<DeploymentReportSource>
    {
        public DeploymentReportSourceViewModel([NotNull] IPrintSourceProviderBase provider, [NotNull] DeploymentReportSource source)
            : base(provider, source)
        {
        }
    }
}

namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;
    using System.Collections.Generic;
    using QuabeNix.Output;
    using QuabeNix.Reports.DevEx;

    /// <summary>
    /// The deployments report of some deployments: it builds the report when asked, so that the report reads the
    /// deployments as they are then.
    /// </summary>
    public sealed class DeploymentReportSource : ReportSource<Deployment>
    {
        public DeploymentReportSource([NotNull] Func<AAXtraReportBase> createReport, [NotNull] IEnumerable<Deployment> deployments)
            : base(createReport, deployments)
        {
        }

        /// <summary>
        /// The deployments the report is of, as they were when the source was made.
        /// </summary>
        [NotNull]
        public IReadOnlyList<Deployment> Deployments => Items;

        public override string Name => GetName(DeployAppStrings.Report_Deployment_Name, item => item.Id, DeployAppStrings.Report_Deployments_Name);
    }
}

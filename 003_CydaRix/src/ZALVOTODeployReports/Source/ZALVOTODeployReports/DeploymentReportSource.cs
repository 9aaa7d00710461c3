namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Output;
    using QuabeNix.Reports.DevEx;

    /// <summary>
    /// The deployments report of some deployments: it builds the report when asked, so that the report reads the
    /// deployments as they are then.
    /// </summary>
    public sealed class DeploymentReportSource : ReportSource
    {
        public DeploymentReportSource([NotNull] Func<AAXtraReportBase> createReport, [NotNull] IEnumerable<Deployment> deployments)
            : base(createReport)
        {
            Deployments = deployments.Where(item => item != null).ToList();
        }

        /// <summary>
        /// The deployments the report is of, as they were when the source was made.
        /// </summary>
        [NotNull]
        public IReadOnlyList<Deployment> Deployments { get; }

        [NotNull]
        public override string Name => Deployments.Count == 1
            ? DeployAppStrings.Report_Deployment_Name.FormatWith(Deployments[0].Id)
            : DeployAppStrings.Report_Deployments_Name.FormatWith(Deployments.Count);
    }
}

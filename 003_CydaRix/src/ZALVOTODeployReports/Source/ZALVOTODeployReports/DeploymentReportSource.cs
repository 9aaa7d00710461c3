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
    public sealed class DeploymentReportSource : IReportSource
    {
        public DeploymentReportSource([NotNull] Func<AAXtraReportBase> createReport, [NotNull] IEnumerable<Deployment> deployments)
        {
            _createReport = createReport;
            Deployments = deployments.Where(item => item != null).ToList();
        }

        /// <summary>
        /// The deployments the report is of, as they were when the source was made.
        /// </summary>
        [NotNull]
        public IReadOnlyList<Deployment> Deployments { get; }

        [NotNull]
        public string Name => Deployments.Count == 1
            ? DeployAppStrings.Report_Deployment_Name.FormatWith(Deployments[0].Id)
            : DeployAppStrings.Report_Deployments_Name.FormatWith(Deployments.Count);

        /// <summary>
        /// A new report, with the settings of the definition or with the defaults when there is none.
        /// </summary>
        [NotNull]
        public AAXtraReportBase CreateReport([CanBeNull] IPrintSourceDefinition definition)
        {
            var report = _createReport();
            report.UseDefinition(definition);
            return report;
        }

        [NotNull]
        private readonly Func<AAXtraReportBase> _createReport;
    }
}

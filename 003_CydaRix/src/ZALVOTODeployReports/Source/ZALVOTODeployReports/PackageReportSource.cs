namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;
    using QuabeNix.Output;
    using QuabeNix.Reports.DevEx;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// The report of a package: it builds the report when asked, so that the report reads the package as it is then.
    /// </summary>
    public sealed class PackageReportSource : IReportSource
    {
        public PackageReportSource([NotNull] Func<AAXtraReportBase> createReport, [NotNull] Package package)
        {
            _createReport = createReport;
            Package = package;
        }

        [NotNull]
        public Package Package { get; }

        [NotNull]
        public string Name => DeployAppStrings.Report_Package_Name.FormatWith(Package.Path);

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

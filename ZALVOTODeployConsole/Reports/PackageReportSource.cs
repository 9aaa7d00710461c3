namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;
    using QuabeNix.Output;
    using QuabeNix.Reports.DevEx;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// The report of a package: it builds the report when asked, so that the report reads the package as it is then.
    /// </summary>
    public sealed class PackageReportSource : ReportSource
    {
        public PackageReportSource([NotNull] Func<AAXtraReportBase> createReport, [NotNull] Package package)
            : base(createReport)
        {
            Package = package;
        }

        [NotNull]
        public Package Package { get; }

        [NotNull]
        public override string Name => DeployAppStrings.Report_Package_Name.FormatWith(Package.Path);
    }
}

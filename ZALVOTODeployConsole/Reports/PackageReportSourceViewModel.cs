namespace QuabeNix.ZALVOTODeploy.Reports
{
    using QuabeNix.Output;

    /// <summary>
    /// The package report that the package page offers to print.
    /// </summary>
    public sealed class PackageReportSourceViewModel : ReportSourceViewModel<PackageReportSource>
    {
        public PackageReportSourceViewModel([NotNull] IPrintSourceProviderBase provider, [NotNull] PackageReportSource source)
            : base(provider, source)
        {
        }
    }
}

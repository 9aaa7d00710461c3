namespace QuabeNix.ZALVOTODeploy.Reports
{
    using QuabeNix.Reports.DevEx;

    /// <summary>
    /// The packages report: each package of its data set with its steps. Printing it is the DevExpress stand-in's.
    /// </summary>
    public sealed class PackagesXtraReport : AAXtraReportBase
    {
        public PackagesXtraReport([NotNull] PackagesReportDataSet dataSet)
        {
            DataSource = dataSet;
            DataMember = "Packages";
        }
    }
}

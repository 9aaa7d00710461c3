namespace QuabeNix.ZALVOTODeploy.Reports
{
    using QuabeNix.Output;

    /// <summary>
    /// The schedules report that a list offers to print.
    /// </summary>
    public sealed class ScheduleReportSourceViewModel : ReportSourceViewModel<ScheduleReportSource>
    {
        public ScheduleReportSourceViewModel([NotNull] IPrintSourceProviderBase provider, [NotNull] ScheduleReportSource source)
            : base(provider, source)
        {
        }
    }
}

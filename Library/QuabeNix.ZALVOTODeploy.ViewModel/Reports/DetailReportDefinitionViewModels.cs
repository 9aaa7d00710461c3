namespace QuabeNix.ZALVOTODeploy.Reports
{
    /// <summary>
    /// A deployment detail report that is printed, not mailed.
    /// </summary>
    public sealed class DeploymentDetailReportDefinitionViewModel : DeploymentDetailReportDefinitionViewModelBase
    {
    }

    /// <summary>
    /// The notification of a schedule's deployments.
    /// </summary>
    public sealed class ScheduleDeploymentsDetailReportNotificationDefinitionViewModel : DeploymentDetailReportDefinitionViewModelBase
    {
        public ScheduleDeploymentsDetailReportSummaryOptions ScheduleSummaryOptions { get; set; }
    }
}

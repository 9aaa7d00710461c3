namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Output;
    using QuabeNix.Reports.DevEx;

    /// <summary>
    /// The schedules report of some schedules: it builds the report when asked, so that the report reads the
    /// schedules as they are then.
    /// </summary>
    public sealed class ScheduleReportSource
    {
        public ScheduleReportSource([NotNull] Func<AAXtraReportBase> createReport, [NotNull] IEnumerable<Schedule> schedules)
        {
            _createReport = createReport;
            Schedules = schedules.Where(item => item != null).ToList();
        }

        /// <summary>
        /// The schedules the report is of, as they were when the source was made.
        /// </summary>
        [NotNull]
        public IReadOnlyList<Schedule> Schedules { get; }

        [NotNull]
        public string Name => Schedules.Count == 1
            ? DeployAppStrings.Report_Schedule_Name.FormatWith(Schedules[0].ScheduleId)
            : DeployAppStrings.Report_Schedules_Name.FormatWith(Schedules.Count);

        /// <summary>
        /// A new report, with the settings of the definition or with the defaults when there is none; a schedule
        /// deployments definition makes the deployments report of the one schedule.
        /// </summary>
        [NotNull]
        public AAXtraReportBase CreateReport([CanBeNull] IPrintSourceDefinition definition)
        {
            var report = definition is ScheduleDeploymentsDetailReportNotificationDefinitionViewModel && Schedules.Count == 1
                ? CreateDeploymentsReport(Schedules[0])
                : _createReport();
            if (report is IPrintSourceDefinitionUser user)
            {
                user.UseDefinition(definition);
            }
            else
            {
                report.UseDefinition(definition);
            }

            return report;
        }

        [NotNull]
        private static AAXtraReportBase CreateDeploymentsReport([NotNull] Schedule schedule)
        {
            var viewModel = ScheduleViewModel.Get(schedule.ScheduleId) ?? new ScheduleViewModel(schedule.ScheduleId);
            var deployments = Deployments.DeploymentViewModel.AllDeployments.Where(item => item.Schedule?.Id == schedule.ScheduleId);
            return new ScheduleDeploymentsXtraReport(viewModel, deployments.Select(item => new DeploymentReportModel(item)).ToList());
        }

        [NotNull]
        private readonly Func<AAXtraReportBase> _createReport;
    }
}

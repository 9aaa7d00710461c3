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
    public sealed class ScheduleReportSource : ReportSource<Schedule>
    {
        public ScheduleReportSource([NotNull] Func<AAXtraReportBase> createReport, [NotNull] IEnumerable<Schedule> schedules)
            : base(createReport, schedules)
        {
        }

        /// <summary>
        /// The schedules the report is of, as they were when the source was made.
        /// </summary>
        [NotNull]
        public IReadOnlyList<Schedule> Schedules => Items;

        public override string Name => GetName(DeployAppStrings.Report_Schedule_Name, item => item.ScheduleId, DeployAppStrings.Report_Schedules_Name);

        /// <summary>
        /// A schedule deployments definition makes the deployments report of the one schedule.
        /// </summary>
        protected override AAXtraReportBase NewReport(IPrintSourceDefinition definition)
        {
            return definition is ScheduleDeploymentsDetailReportNotificationDefinitionViewModel && Schedules.Count == 1
                ? CreateDeploymentsReport(Schedules[0])
                : base.NewReport(definition);
        }

        [NotNull]
        private static AAXtraReportBase CreateDeploymentsReport([NotNull] Schedule schedule)
        {
            var viewModel = ScheduleViewModel.Get(schedule.ScheduleId) ?? new ScheduleViewModel(schedule.ScheduleId);
            var deployments = Deployments.DeploymentViewModel.AllDeployments.Where(item => item.Schedule?.Id == schedule.ScheduleId);
            return new ScheduleDeploymentsXtraReport(viewModel, deployments.Select(item => new DeploymentReportModel(item)).ToList());
        }
    }
}

namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using QuabeNix.Output;

    /// <summary>
    /// The data of a schedule's deployments report: the schedule in DeployedSchedule, its deployments under it
    /// (ScheduleDeployments) and their computers (DeploymentComputers), as the deployments report reads them.
    /// </summary>
    public sealed class ScheduleDeploymentsReportDataSet : ReportDataSet
    {
        public ScheduleDeploymentsReportDataSet([NotNull] ScheduleViewModel schedule, [NotNull] IEnumerable<DeploymentReportModel> deployments)
        {
            var source = new DeploymentsReportDataSet(deployments.Select(item => item.Deployment));
            var sourceDeployments = source.Tables["Deployments"].Rows.Cast<DataRow>().ToList();
            var started = sourceDeployments.Select(row => row["Started"]).OfType<DateTime>().DefaultIfEmpty().Min();
            var finished = sourceDeployments.Select(row => row["Finished"]).OfType<DateTime>().DefaultIfEmpty().Max();

            var scheduleTable = AddTable("DeployedSchedule", "Id", "Schedule", "Started", "Finished", "Elapsed");
            scheduleTable.Rows.Add(schedule.Id?.Value ?? 0, schedule.Name, started, finished, Elapsed(started, finished));
            var deploymentsTable = AddTable("ScheduleDeployments", "Id", "DeploymentId", "Package", "PackageVersion", "User", "Started", "Finished", "Elapsed", "SuccessRate");
            foreach (var row in sourceDeployments)
            {
                deploymentsTable.Rows.Add(scheduleTable.Rows[0]["Id"], row["DeploymentId"], row["PackageName"], row["PackageVersion"], row["UserName"], row["Started"], row["Finished"], Elapsed(row["Started"], row["Finished"]), row["SuccessRate"]);
            }

            var computersTable = AddTable("DeploymentComputers", "DeploymentId", "Name", "Status", "Steps", "Started", "Finished", "ElapsedTime", "Error");
            foreach (DataRow row in source.Tables["DeploymentComputers"].Rows)
            {
                computersTable.Rows.Add(row["DeploymentId"], row["Name"], row["StatusText"], row["StepDisplay"], row["Started"], row["Ended"], Elapsed(row["Started"], row["Ended"]), row["ErrorMessage"]);
            }

            Relations.Add("ScheduleDeployments", scheduleTable.Columns["Id"], deploymentsTable.Columns["Id"]);
            Relations.Add("DeploymentComputers", deploymentsTable.Columns["DeploymentId"], computersTable.Columns["DeploymentId"]);
        }

        [NotNull]
        private DataTable AddTable([NotNull] string name, [NotNull] params string[] columns)
        {
            var table = Tables.Add(name);
            columns.ForEach(column => table.Columns.Add(column, typeof(object)));
            return table;
        }

        [NotNull]
        private static object Elapsed([CanBeNull] object started, [CanBeNull] object finished) => started is DateTime from && finished is DateTime to ? (to - from).ToStringElapsed() : (object)DBNull.Value;
    }
}

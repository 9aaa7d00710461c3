namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using QuabeNix.Data;
    using QuabeNix.Diagnostics;
    using QuabeNix.Output;
    using QuabeNix.ZALVOTODeploy.Deployments;

    /// <summary>
    /// The data of the deployments report: a row in Deployments for each saved deployment, and under it, through the
    /// DeploymentComputers relation, a row for each of its computers, read from the database.
    /// </summary>
    public sealed class DeploymentsReportDataSet : ReportDataSet
    {
        public DeploymentsReportDataSet([NotNull] IEnumerable<DeploymentViewModel> deployments)
        {
            var deploymentsTable = Tables.Add("Deployments");
            deploymentsTable.Columns.Add("DeploymentId", typeof(int));
            deploymentsTable.Columns.Add("PackageName", typeof(string));
            deploymentsTable.Columns.Add("PackageVersion", typeof(string));
            deploymentsTable.Columns.Add("UserName", typeof(string));
            deploymentsTable.Columns.Add("ScheduleId", typeof(int));
            deploymentsTable.Columns.Add("ScheduleName", typeof(string));
            deploymentsTable.Columns.Add("Started", typeof(DateTime));
            deploymentsTable.Columns.Add("Finished", typeof(DateTime));
            deploymentsTable.Columns.Add("SuccessRate", typeof(string));

            var computersTable = Tables.Add("DeploymentComputers");
            computersTable.Columns.Add("DeploymentId", typeof(int));
            computersTable.Columns.Add("Name", typeof(string));
            computersTable.Columns.Add("StatusText", typeof(string));
            computersTable.Columns.Add("StepDisplay", typeof(string));
            computersTable.Columns.Add("Started", typeof(DateTime));
            computersTable.Columns.Add("Ended", typeof(DateTime));
            computersTable.Columns.Add("DeploymentUser", typeof(string));
            computersTable.Columns.Add("ErrorMessage", typeof(string));

            Relations.Add("DeploymentComputers", deploymentsTable.Columns["DeploymentId"], computersTable.Columns["DeploymentId"]);

            var saved = deployments.Where(item => item?.Id != null).GroupBy(item => item.Id).Select(group => group.First()).ToList();
            if (saved.Count == 0)
            {
                return;
            }

            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                foreach (var deployment in saved)
                {
                    var userName = deployment.DeployUserName;
                    deploymentsTable.Rows.Add(
                        deployment.Id.Value,
                        deployment.PackageName,
                        DBNull.Value,
                        userName,
                        (object)deployment.Model.ScheduleId?.Value ?? DBNull.Value,
                        DBNull.Value,
                        (object)deployment.Started ?? DBNull.Value,
                        (object)deployment.Finished ?? DBNull.Value,
                        (object)deployment.SuccessRate?.ToString("0%") ?? DBNull.Value);

                    var stepCount = Convert.ToInt32(database.ExecuteScalar(
                        "select count(*) from PackageSteps where PackageDefinitionId = @0 and IsEnabled = 1", deployment.Model.PackageDefinitionId));
                    var computers = database.Query(
                        "select Name, Stage, Error, Started, Ended, (select count(*) from DeploymentComputerSteps where DeploymentComputerSteps.DeploymentComputerId = DeploymentComputers.DeploymentComputerId and Number not like '%.%') as StepsRun from DeploymentComputers where DeploymentId = @0 order by DeploymentComputerId",
                        deployment.Id);
                    foreach (var computer in computers)
                    {
                        var error = Error.Deserialize(computer.Get<string>("Error"));
                        computersTable.Rows.Add(
                            deployment.Id.Value,
                            computer.Get<string>("Name"),
                            GetStatusText(computer.Get<string>("Stage"), error),
                            DeployAppStrings.Report_Steps_Of.FormatWith(computer.Get<int>("StepsRun"), stepCount),
                            (object)computer.Get<DateTime?>("Started") ?? DBNull.Value,
                            (object)computer.Get<DateTime?>("Ended") ?? DBNull.Value,
                            userName,
                            error.IsEmpty ? (object)DBNull.Value : error.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Failed for a computer with an error, Successful for one finished without, else the stage it is at.
        /// </summary>
        [NotNull]
        private static string GetStatusText([NotNull] string stage, [NotNull] Error error)
        {
            if (!error.IsEmpty)
            {
                return DeployAppStrings.Report_Computer_Failed;
            }

            return stage == "Finished" ? DeployAppStrings.Report_Computer_Successful : stage;
        }
    }
}

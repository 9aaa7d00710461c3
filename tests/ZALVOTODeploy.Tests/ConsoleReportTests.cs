using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using DevExpress.XtraReports.UI;
using QuabeNix;
using QuabeNix.Data;
using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.ZALVOTODeploy.Reports;
using Xunit;
using Assert = Xunit.Assert;

namespace ZALVOTODeploy.Tests
{
    public class ConsoleReportTests
    {
        [Fact]
        public void TheDeploymentsReportDataHoldsEachDeploymentWithItsComputersUnderIt()
        {
            var deployment = CreateDeployment();

            var data = new DeploymentsReportDataSet(new[] { deployment, deployment, new DeploymentViewModel(deployment, new List<string> { "unsaved" }) });

            var row = data.Tables["Deployments"].Rows.Cast<DataRow>().Single();
            Assert.Equal("Package A", row["PackageName"]);
            Assert.Equal(@"OFFICE\admin", row["UserName"]);
            Assert.Equal("33%", row["SuccessRate"]);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), row["Started"]);
            Assert.Equal(DBNull.Value, row["Finished"]);
            var computers = row.GetChildRows("DeploymentComputers");
            Assert.Equal(new[] { "pc1", "pc2", "pc3" }, computers.Select(item => item["Name"]));
            Assert.Equal(new[] { "Successful", "Failed", "Queued" }, computers.Select(item => item["StatusText"]));
            Assert.Equal(new[] { "2 of 2", "1 of 2", "0 of 2" }, computers.Select(item => item["StepDisplay"]));
            Assert.Equal(new object[] { DBNull.Value, "access denied", DBNull.Value }, computers.Select(item => item["ErrorMessage"]));
            Assert.Equal(new DateTime(2026, 12, 1, 10, 5, 0), computers[0]["Ended"]);
            Assert.All(computers, item => Assert.Equal(@"OFFICE\admin", item["DeploymentUser"]));
        }

        [Fact]
        public void TheDeploymentsReportLaysOutTheFactsAndColumnsThatItsDefinitionShows()
        {
            var deployment = CreateDeployment();
            var report = new DeploymentsXtraReport(new[] { deployment });
            Assert.Equal("Name", Field<DetailBand>(report, "computersDetail").SortFields.Single().FieldName);
            Assert.Equal(4, Field<XRTableRow>(report, "detail2Row").Cells.Count);

            report.UseDefinition(new DeploymentDetailReportDefinitionViewModel
            {
                Name = "Mine",
                SummaryOptions = DeploymentDetailReportSummaryOptions.User | DeploymentDetailReportSummaryOptions.Schedule | DeploymentDetailReportSummaryOptions.SuccessRate,
                ComputerColumns = DeploymentDetailReportComputerColumns.Started | DeploymentDetailReportComputerColumns.DeployUser,
                ComputerSort = DeploymentDetailReportComputerSort.Name,
                ComputerSortAscending = false,
                ComputerFilter = DeploymentDetailReportComputerFilter.None,
            });

            // Three facts on the left and none on the right: the last moves to the right.
            var rows = Field<XRTable>(report, "packageDetailsTable").Rows;
            Assert.Equal(new[] { "summaryUserLabel", "summaryUserField", "summarySuccessRateLabel", "summarySuccessRateField" }, rows[0].Controls.Select(item => item.Name));
            Assert.Equal(new[] { "summaryScheduleLabel", "summaryScheduleField" }, rows[1].Controls.Select(item => item.Name));
            Assert.False(rows[2].Visible);

            // The deploy user takes the width of the columns hidden before it.
            var header = Field<XRTableRow>(report, "header2Row");
            var detail = Field<XRTableRow>(report, "detail2Row");
            Assert.Equal(new[] { "startedFieldHeader", "deployUserFieldHeader" }, header.Cells.Select(item => item.Name));
            Assert.Equal(new[] { "startedFieldDetail", "deployUserFieldDetail" }, detail.Cells.Select(item => item.Name));
            Assert.Equal(1.2312148182055953 + 0.6936421290182384 + 0.38150316268483586, detail.Cells[1].Weight, 10);
            Assert.False(Field<XRTableRow>(report, "detail3Row").Visible);

            var sort = Field<DetailBand>(report, "computersDetail").SortFields.Single();
            Assert.Equal(XRColumnSortOrder.Descending, sort.SortOrder);
            Assert.False(Field<DetailReportBand>(report, "deploymentComputersReport").Visible);
            Assert.Equal(PageBreak.BeforeBandExceptFirstEntry, Field<DetailBand>(report, "Detail").PageBreak);
            Assert.Equal("Mine", report.Parameters.Single(item => item.Name == "definitionNameParameter").Value);
        }

        [Fact]
        public void EachReportsDetailBandsReadTheDataItWasMadeWith()
        {
            var deployments = new DeploymentsXtraReport(new[] { CreateDeployment() });
            Assert.Same(deployments.DataSource, Field<DetailReportBand>(deployments, "deploymentComputersReport").DataSource);
            var targetList = new TargetListXtraReport(new TargetListViewModel(null) { Name = "Office" });
            Assert.Same(targetList.DataSource, Field<DetailReportBand>(targetList, "DetailReport").DataSource);
            var schedules = new SchedulesXtraReport(new ScheduleViewModel[0]);
            Assert.All(new[] { "targetsDetailReport1", "targetsDetailReport2", "targetsExDetailReport", "packagesDetailReport", "triggersDetailReport" },
                name => Assert.Same(schedules.DataSource, Field<DetailReportBand>(schedules, name).DataSource));
            var scheduleDeployments = new ScheduleDeploymentsXtraReport(new ScheduleViewModel(null), new DeploymentReportModel[0]);
            Assert.All(new[] { "deploymentDetailsReport", "deploymentComputersReport" },
                name => Assert.Same(scheduleDeployments.DataSource, Field<DetailReportBand>(scheduleDeployments, name).DataSource));
        }

        private static DeploymentViewModel CreateDeployment()
        {
            TestDatabase.Create();
            TestDatabase.Execute("insert into PackageDefinitions (PackageDefinitionId, Timeout) values (7, 5)");
            TestDatabase.Execute("insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, IsEnabled) values (7, 1, 'Install', 'A', 1), (7, 2, 'Install', 'B', 1), (7, 3, 'Install', 'C', 0)");
            TestDatabase.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (3, 'Tools\Package A', 7)");
            AppViewModel.Current.Load();
            var deployment = new DeploymentViewModel(PackageViewModel.AllPackages.Single(), new List<string> { "pc1", "pc2", "pc3" }, new QuabeNix.Authentication.CredentialsId(@"OFFICE\admin"));
            deployment.Save();
            TestDatabase.Execute("update Deployments set Status = 'Running', Started = @0", new DateTime(2026, 12, 1, 10, 0, 0));
            TestDatabase.Execute("update DeploymentComputers set Stage = 'Finished', Started = @0, Ended = @1 where Name = 'pc1'", new DateTime(2026, 12, 1, 10, 0, 0), new DateTime(2026, 12, 1, 10, 5, 0));
            TestDatabase.Execute("update DeploymentComputers set Stage = 'Finished', Error = '<Error Type=\"X\" Message=\"access denied\" />' where Name = 'pc2'");
            TestDatabase.Execute("insert into DeploymentComputerSteps (DeploymentComputerId, Number) select DeploymentComputerId, '1' from DeploymentComputers where Name in ('pc1', 'pc2')");
            TestDatabase.Execute("insert into DeploymentComputerSteps (DeploymentComputerId, Number) select DeploymentComputerId, '1.1' from DeploymentComputers where Name = 'pc1'");
            TestDatabase.Execute("insert into DeploymentComputerSteps (DeploymentComputerId, Number) select DeploymentComputerId, '2' from DeploymentComputers where Name = 'pc1'");
            DeploymentViewModel.Refresh();
            return deployment;
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}

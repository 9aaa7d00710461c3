namespace QuabeNix.ZALVOTODeploy.Reports
{
    using QuabeNix.Output;

    /// <summary>
    /// The data of the target list report: the list's row in TargetList and, through the relation Targets, its computers.
    /// The lists keep no dates, so Created and Modified are blank.
    /// </summary>
    public sealed class TargetListReportDataSet : ReportDataSet
    {
        public TargetListReportDataSet([NotNull] TargetListViewModel targetList)
        {
            var table = Tables.Add("TargetList");
            table.Columns.Add("Id", typeof(int));
            foreach (var column in new[] { "Name", "Description", "Created", "Modified" })
            {
                table.Columns.Add(column, typeof(string));
            }

            var targets = Tables.Add("Targets");
            targets.Columns.Add("TargetListId", typeof(int));
            targets.Columns.Add("Name", typeof(string));
            targets.Columns.Add("TargetType", typeof(string));
            Relations.Add("Targets", table.Columns["Id"], targets.Columns["TargetListId"]);
            table.Rows.Add(0, targetList.Name, targetList.Description, string.Empty, string.Empty);
            foreach (var computer in targetList.Computers)
            {
                targets.Rows.Add(0, computer, DeployAppStrings.Report_Target_Type_Computer);
            }
        }
    }
}

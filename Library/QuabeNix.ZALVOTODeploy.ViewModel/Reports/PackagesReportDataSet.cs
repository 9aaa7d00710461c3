namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System.Collections.Generic;
    using System.Linq;

    using QuabeNix.Output;

    /// <summary>
    /// The data of the packages report: a row in Packages for each package, and under it, through the relation
    /// Steps, its steps in their order.
    /// </summary>
    public sealed class PackagesReportDataSet : ReportDataSet
    {
        public PackagesReportDataSet([NotNull] IEnumerable<PackageViewModel> packages)
        {
            var table = Tables.Add("Packages");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Folder", typeof(string));
            var steps = Tables.Add("Steps");
            steps.Columns.Add("PackageId", typeof(int));
            steps.Columns.Add("Number", typeof(int));
            steps.Columns.Add("Title", typeof(string));
            steps.Columns.Add("Type", typeof(string));
            steps.Columns.Add("IsEnabled", typeof(string));
            Relations.Add("Steps", table.Columns["Id"], steps.Columns["PackageId"]);
            foreach (var package in packages.Where(item => item != null).Distinct())
            {
                var folder = package.Path.Contains("\\") ? package.Path.Substring(0, package.Path.LastIndexOf('\\')) : string.Empty;
                table.Rows.Add(package.Id.Value, package.Name, folder);
                foreach (var step in package.Definition.Steps)
                {
                    steps.Rows.Add(package.Id.Value, step.Sequence, step.Title, step.Model.Type, step.IsEnabled.ToString());
                }
            }
        }
    }
}

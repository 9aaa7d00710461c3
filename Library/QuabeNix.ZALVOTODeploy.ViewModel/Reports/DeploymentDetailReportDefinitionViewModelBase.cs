namespace QuabeNix.ZALVOTODeploy.Reports
{
    using QuabeNix.Output;
    using QuabeNix.Reports;

    /// <summary>
    /// The settings of a deployment detail report: which facts, computers and columns it shows, and in what order.
    /// </summary>
    public abstract class DeploymentDetailReportDefinitionViewModelBase : DetailReportDefinitionViewModel, IPrintSourceDefinition
    {
        public string HeaderText { get; set; }

        public string FooterText { get; set; }

        public DeploymentDetailReportSummaryOptions SummaryOptions { get; set; }

        public DeploymentDetailReportComputerColumns ComputerColumns { get; set; }

        public DeploymentDetailReportComputerSort ComputerSort { get; set; }

        public bool ComputerSortAscending { get; set; } = true;

        public DeploymentDetailReportComputerFilter ComputerFilter { get; set; }
    }
}

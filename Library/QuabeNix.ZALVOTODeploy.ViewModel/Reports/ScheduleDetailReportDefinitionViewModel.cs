namespace QuabeNix.ZALVOTODeploy.Reports
{
    using QuabeNix.Output;
    using QuabeNix.Reports;

    /// <summary>
    /// The settings of a schedules report: its page texts and which parts of each schedule it shows; a saved one
    /// (New > Schedule Report) has its definition.
    /// </summary>
    public sealed class ScheduleDetailReportDefinitionViewModel : DetailReportDefinitionViewModel, IPrintSourceDefinition
    {
        [NotNull]
        private readonly ScheduleDetailReportDefinition _model;

        public ScheduleDetailReportDefinitionViewModel([NotNull] ScheduleDetailReportDefinition model)
        {
            _model = model;
        }

        public ScheduleDetailReportDefinitionViewModel([NotNull] DetailReportDefinition model)
            : this(new ScheduleDetailReportDefinition())
        {
            Model = model;
            Name = model.Name;
        }

        public string HeaderText { get; set; }

        public string FooterText { get; set; }

        public bool IncludeTargets => _model.IncludeTargets;

        public bool ExpandTargets => _model.ExpandTargets;

        public bool IncludePackages => _model.IncludePackages;

        public bool ShowTriggerDetails => _model.ShowTriggerDetails;
    }
}

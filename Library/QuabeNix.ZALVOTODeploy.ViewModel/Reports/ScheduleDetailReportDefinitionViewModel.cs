namespace QuabeNix.ZALVOTODeploy.Reports
{
    using QuabeNix.Output;

    /// <summary>
    /// The settings of a schedules report: its page texts and which parts of each schedule it shows.
    /// </summary>
    public sealed class ScheduleDetailReportDefinitionViewModel : IPrintSourceDefinition
    {
        [NotNull]
        private readonly ScheduleDetailReportDefinition _model;

        public ScheduleDetailReportDefinitionViewModel([NotNull] ScheduleDetailReportDefinition model)
        {
            _model = model;
        }

        public string Name { get; set; }

        public string HeaderText { get; set; }

        public string FooterText { get; set; }

        public bool IncludeTargets => _model.IncludeTargets;

        public bool ExpandTargets => _model.ExpandTargets;

        public bool IncludePackages => _model.IncludePackages;

        public bool ShowTriggerDetails => _model.ShowTriggerDetails;
    }
}

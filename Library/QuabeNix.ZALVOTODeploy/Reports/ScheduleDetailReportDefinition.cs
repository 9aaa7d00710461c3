namespace QuabeNix.ZALVOTODeploy.Reports
{
    /// <summary>
    /// What a schedules report shows of each schedule besides its facts.
    /// </summary>
    public sealed class ScheduleDetailReportDefinition
    {
        public bool IncludeTargets { get; set; } = true;

        /// <summary>
        /// Whether the targets that stand for several computers are shown with their computers.
        /// </summary>
        public bool ExpandTargets { get; set; }

        public bool IncludePackages { get; set; } = true;

        public bool ShowTriggerDetails { get; set; } = true;
    }
}

namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Containers;
    using QuabeNix.Output;

    /// <summary>
    /// The data of the schedules report: a row in Schedules for each saved schedule, and under it, through the
    /// relations of the same names, its Packages, Targets (with TargetsExpandedParent and TargetsExpanded, a
    /// computer target standing for itself) and Triggers.
    /// </summary>
    public sealed class SchedulesReportDataSet : ReportDataSet
    {
        public SchedulesReportDataSet()
        {
            var schedules = Tables.Add("Schedules");
            schedules.Columns.Add("Id", typeof(int));
            schedules.Columns.Add("Name", typeof(string));
            schedules.Columns.Add("LastRun", typeof(string));
            schedules.Columns.Add("Trigger", typeof(string));
            schedules.Columns.Add("NextRun", typeof(string));
            schedules.Columns.Add("LastError", typeof(string));
            AddChild("Packages", "ScheduleId", "Name", "Folder");
            AddChild("Targets", "ScheduleId", "Name", "TargetType");
            AddChild("TargetsExpandedParent", "ScheduleId", "Name");
            AddChild("Triggers", "ScheduleId", "Summary", "Description", "IsEnabled");
            var expanded = Tables.Add("TargetsExpanded");
            expanded.Columns.Add("ScheduleId", typeof(int));
            expanded.Columns.Add("Parent", typeof(string));
            expanded.Columns.Add("Name", typeof(string));
            Relations.Add("TargetsExpanded", new[] { Tables["TargetsExpandedParent"].Columns["ScheduleId"], Tables["TargetsExpandedParent"].Columns["Name"] }, new[] { expanded.Columns["ScheduleId"], expanded.Columns["Parent"] });
        }

        /// <summary>
        /// Published when Load has filled the tables.
        /// </summary>
        [NotNull]
        public NotifyEvent<LoadingCompletedEventArgs> LoadingCompleted { get; } = new NotifyEvent<LoadingCompletedEventArgs>();

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Fills the tables from the schedules that are saved.
        /// </summary>
        public void Load([NotNull] IEnumerable<ScheduleViewModel> schedules)
        {
            foreach (var schedule in schedules.Where(item => item?.Id != null).Distinct().ToList())
            {
                var id = schedule.Id.Value;
                Tables["Schedules"].Rows.Add(id, schedule.Name, schedule.LastRunElapsedDisplay, schedule.DisplayText, schedule.NextRunElapsedDisplay, schedule.LastError);
                foreach (var package in schedule.Packages)
                {
                    var folder = package.Path.Contains("\\") ? package.Path.Substring(0, package.Path.LastIndexOf('\\')) : string.Empty;
                    Tables["Packages"].Rows.Add(id, package.Name, folder);
                }

                foreach (var target in schedule.Targets)
                {
                    Tables["Targets"].Rows.Add(id, target, DeployAppStrings.Report_Target_Type_Computer);
                    Tables["TargetsExpandedParent"].Rows.Add(id, target);
                    Tables["TargetsExpanded"].Rows.Add(id, target, target);
                }

                foreach (var trigger in schedule.ScheduleTriggers)
                {
                    Tables["Triggers"].Rows.Add(id, trigger.Summary, trigger.TriggerType, schedule.IsEnabled.ToString());
                }
            }

            IsLoaded = true;
            LoadingCompleted.Publish(this, new LoadingCompletedEventArgs());
        }

        private void AddChild([NotNull] string name, [NotNull] params string[] columns)
        {
            var table = Tables.Add(name);
            table.Columns.Add(columns[0], typeof(int));
            foreach (var column in columns.Skip(1))
            {
                table.Columns.Add(column, typeof(string));
            }

            Relations.Add(name, Tables["Schedules"].Columns["Id"], table.Columns[columns[0]]);
        }
    }
}

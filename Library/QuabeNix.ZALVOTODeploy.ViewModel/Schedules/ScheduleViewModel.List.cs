namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Diagnostics;
    using QuabeNix.ScheduleTriggers;
    using QuabeNix.ZALVOTODeploy.Deployments;

    /// <summary>
    /// What the schedule list's columns show of a schedule.
    /// </summary>
    public sealed partial class ScheduleViewModel
    {
        [NotNull]
        public static readonly NotifyProperty NameProperty = new NotifyProperty(nameof(Name));

        [NotNull]
        public static readonly NotifyProperty DisplayTextProperty = new NotifyProperty(nameof(DisplayText));

        [NotNull]
        public static readonly NotifyProperty NextRunElapsedDisplayProperty = new NotifyProperty(nameof(NextRunElapsedDisplay));

        [NotNull]
        public static readonly NotifyProperty LastRunElapsedDisplayProperty = new NotifyProperty(nameof(LastRunElapsedDisplay));

        [NotNull]
        public static readonly NotifyProperty LastErrorProperty = new NotifyProperty(nameof(LastError));

        private List<ScheduleTriggerViewModel> _scheduleTriggers;

        /// <summary>
        /// The trigger, enabled as the schedule is; AcceptChanges saves a change of its IsEnabled.
        /// </summary>
        [NotNull]
        public List<ScheduleTriggerViewModel> ScheduleTriggers
        {
            get
            {
                var trigger = _scheduleTriggers?[0];
                if (trigger == null || trigger.StartDateTime != Start || trigger.Interval != Interval)
                {
                    _scheduleTriggers = new List<ScheduleTriggerViewModel> { new ScheduleTriggerViewModel(Start, Interval) { IsEnabled = IsEnabled } };
                }

                return _scheduleTriggers;
            }
        }

        /// <summary>
        /// The triggers, as the trigger column shows them.
        /// </summary>
        [NotNull]
        public string DisplayText => string.Join(", ", ScheduleTriggers.Select(item => item.Summary));

        [NotNull]
        public string NextRunElapsedDisplay => NextRun == DateTime.MaxValue ? string.Empty : NextRunElapsed.ToStringElapsed();

        /// <summary>
        /// When the schedule's last deployment was made; DateTime.MinValue before the first.
        /// </summary>
        public DateTime LastRun => DeploymentViewModel.AllDeployments.Where(item => Id != null && item.Schedule.Id == Id).Select(item => item.Created).DefaultIfEmpty(DateTime.MinValue).Max();

        public TimeSpan LastRunElapsed => LastRun == DateTime.MinValue ? TimeSpan.MaxValue : LastRun.Elapsed();

        [NotNull]
        public string LastRunElapsedDisplay => LastRun == DateTime.MinValue ? string.Empty : LastRunElapsed.ToStringElapsed();

        /// <summary>
        /// The message of the error of the service's last start of the schedule; empty when it started.
        /// </summary>
        [NotNull]
        public string LastError => Error.Deserialize(Model.LastError).Message;

        /// <summary>
        /// The offline settings of the schedule's deployments: a schedule keeps none, so the preferences' ones.
        /// </summary>
        [NotNull]
        public OfflineStatusViewModel OfflineStatus => new OfflineStatusViewModel(DeploymentSettings.Current.OfflineStatus);
    }
}

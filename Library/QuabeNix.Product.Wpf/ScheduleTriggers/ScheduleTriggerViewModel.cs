namespace QuabeNix.ScheduleTriggers
{
    using System;

    /// <summary>
    /// A schedule's trigger: the first run, then every Interval minutes when there is one.
    /// </summary>
    public sealed class ScheduleTriggerViewModel
    {
        public ScheduleTriggerViewModel(DateTime startDateTime, int? interval)
        {
            StartDateTime = startDateTime;
            Interval = interval;
        }

        public int Id => 1;

        public DateTime StartDateTime { get; }

        public DateTime EndDateTime => DateTime.MaxValue;

        public int? Interval { get; }

        public bool IsEnabled { get; set; } = true;

        [NotNull]
        public string TriggerType => Interval.GetValueOrDefault() > 0 ? "Interval" : "Once";

        [NotNull]
        public string Summary => Interval.GetValueOrDefault() > 0
            ? "Every {0} minutes from {1:g}".FormatWith(Interval, StartDateTime)
            : "Once at {0:g}".FormatWith(StartDateTime);

        public override string ToString() => Summary;
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;
    using QuabeNix.Diagnostics;

    /// <summary>
    /// A schedule deploys its package to its computers at Start and then every Interval minutes (when it
    /// has one).
    /// </summary>
    public sealed class Schedule
    {
        private Schedule()
        {
        }

        [NotNull]
        public static NotifyPublisher<ScheduleId> ScheduleDeleted { get; } = new NotifyPublisher<ScheduleId>();

        [NotNull]
        public static NotifyPublisher<ScheduleId> ScheduleInserted { get; } = new NotifyPublisher<ScheduleId>();

        [NotNull]
        public static NotifyPublisher<ScheduleId> ScheduleUpdated { get; } = new NotifyPublisher<ScheduleId>();

        [NotNull]
        public ScheduleId ScheduleId { get; private set; }

        public int PackageId { get; private set; }

        public DateTime Start { get; private set; }

        public int? Interval { get; private set; }

        [NotNull]
        public List<ScheduleComputer> Computers { get; } = new List<ScheduleComputer>();

        [CanBeNull]
        public static Schedule Open([NotNull] ScheduleId scheduleId)
        {
            return Open("where ScheduleId = @0", scheduleId).FirstOrDefault();
        }

        [NotNull]
        public static IEnumerable<Schedule> OpenAll()
        {
            return Open(string.Empty);
        }

        public static void SetLastError([NotNull] ScheduleId scheduleId, [NotNull] Error error)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("update Schedules set LastError = @1 where ScheduleId = @0", scheduleId, error);
            }
        }

        /// <summary>
        /// The first run at or after the time given; DateTime.MaxValue when there is none.
        /// </summary>
        public DateTime GetNextRun(DateTime from)
        {
            if (from <= Start)
            {
                return Start;
            }

            if (Interval.GetValueOrDefault() <= 0)
            {
                return DateTime.MaxValue;
            }

            var interval = TimeSpan.FromMinutes(Interval.Value);
            return Start.AddTicks(((from - Start).Ticks + interval.Ticks - 1) / interval.Ticks * interval.Ticks);
        }

        private static List<Schedule> Open(string where, params object[] args)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                var schedules = database.Query("select * from Schedules " + where, args).Select(row => new Schedule
                    {
                        ScheduleId = new ScheduleId(row.Get<int>("ScheduleId")),
                        PackageId = row.Get<int>("PackageId"),
                        Start = row.Get<DateTime>("Start"),
                        Interval = row.Get<int?>("Interval"),
                    }).ToList();
                foreach (var schedule in schedules)
                {
                    schedule.Computers.AddRange(database.Query("select Name from ScheduleComputers where ScheduleId = @0", schedule.ScheduleId)
                        .Select(row => new ScheduleComputer(schedule.ScheduleId, row.Get<string>("Name"))));
                }

                return schedules;
            }
        }
    }

    /// <summary>
    /// A computer that a schedule deploys to.
    /// </summary>
    public sealed class ScheduleComputer
    {
        public ScheduleComputer([NotNull] ScheduleId scheduleId, [NotNull] string name)
        {
            ScheduleId = scheduleId;
            Name = name;
        }

        [NotNull]
        public ScheduleId ScheduleId { get; }

        [NotNull]
        public string Name { get; }
    }
}

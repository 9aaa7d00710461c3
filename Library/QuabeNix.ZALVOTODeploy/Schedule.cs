namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;
    using QuabeNix.Diagnostics;

    /// <summary>
    /// A schedule deploys its packages to its computers at Start and then every Interval minutes (when it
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
            return Open("where IsEnabled = 1");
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

        /// <summary>
        /// All the schedules, the disabled ones too, as the console lists them.
        /// </summary>
        [NotNull]
        public static IEnumerable<Schedule> OpenAllForConsole()
        {
            return Open(string.Empty);
        }

        [NotNull]
        public string Name { get; set; } = string.Empty;

        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// The error of the service's last start of the schedule, none when it started.
        /// </summary>
        [CanBeNull]
        public string LastError { get; private set; }

        /// <summary>
        /// The packages attached, in the order in which the service deploys them; PackageId is the first.
        /// </summary>
        [NotNull]
        public List<int> PackageIds { get; } = new List<int>();

        /// <summary>
        /// A new schedule, not yet saved: it starts now and runs once.
        /// </summary>
        [NotNull]
        public static Schedule Create()
        {
            return new Schedule { ScheduleId = null, Start = DateTime.Now };
        }

        public void SetTrigger(DateTime start, int? interval)
        {
            Start = start;
            Interval = interval;
        }

        /// <summary>
        /// Writes the Schedules row with its computers and packages, a new one when it has no id yet.
        /// </summary>
        public void Save()
        {
            var isNew = ScheduleId == null;
            PackageId = PackageIds.FirstOrDefault();
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            using (var transaction = database.BeginTransaction())
            {
                if (isNew)
                {
                    database.Execute("insert into Schedules (PackageId, Start, Interval, Name, IsEnabled) values (@0, @1, @2, @3, @4)", PackageId, Start, Interval, Name, IsEnabled);
                    ScheduleId = new ScheduleId(Convert.ToInt32(database.ExecuteScalar("select last_insert_rowid()")));
                }
                else
                {
                    database.Execute("update Schedules set PackageId = @1, Start = @2, Interval = @3, Name = @4, IsEnabled = @5 where ScheduleId = @0", ScheduleId, PackageId, Start, Interval, Name, IsEnabled);
                }

                database.Execute("delete from ScheduleComputers where ScheduleId = @0", ScheduleId);
                foreach (var computer in Computers)
                {
                    database.Execute("insert into ScheduleComputers (ScheduleId, Name) values (@0, @1)", ScheduleId, computer.Name);
                }

                database.Execute("delete from SchedulePackages where ScheduleId = @0", ScheduleId);
                for (var i = 0; i < PackageIds.Count; i++)
                {
                    database.Execute("insert into SchedulePackages (ScheduleId, PackageId, Position) values (@0, @1, @2)", ScheduleId, PackageIds[i], i);
                }

                transaction.Commit();
            }

            (isNew ? ScheduleInserted : ScheduleUpdated).Publish(ScheduleId);
        }

        public static void Delete([NotNull] ScheduleId scheduleId)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("delete from ScheduleComputers where ScheduleId = @0", scheduleId);
                database.Execute("delete from SchedulePackages where ScheduleId = @0", scheduleId);
                database.Execute("delete from Schedules where ScheduleId = @0", scheduleId);
            }

            ScheduleDeleted.Publish(scheduleId);
        }

        /// <summary>
        /// Publishes ScheduleInserted, ScheduleUpdated or ScheduleDeleted for each change that a program made to the
        /// Schedules rows (ScheduleChanges, which the schema's triggers fill) since the last call, and forgets them.
        /// </summary>
        public static void PublishChanges()
        {
            List<Dictionary<string, object>> changes;
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                changes = database.Query("select * from ScheduleChanges order by ChangeId");
                if (changes.Count > 0)
                {
                    database.Execute("delete from ScheduleChanges where ChangeId <= @0", changes.Last()["ChangeId"]);
                }
            }

            foreach (var change in changes)
            {
                var kind = change.Get<string>("Change");
                (kind == "Inserted" ? ScheduleInserted : kind == "Deleted" ? ScheduleDeleted : ScheduleUpdated).Publish(new ScheduleId(change.Get<int>("ScheduleId")));
            }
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
                        Name = row.Get<string>("Name") ?? string.Empty,
                        IsEnabled = row.Get<bool>("IsEnabled"),
                        LastError = row.Get<string>("LastError"),
                    }).ToList();
                foreach (var schedule in schedules)
                {
                    schedule.Computers.AddRange(database.Query("select Name from ScheduleComputers where ScheduleId = @0", schedule.ScheduleId)
                        .Select(row => new ScheduleComputer(schedule.ScheduleId, row.Get<string>("Name"))));
                    schedule.PackageIds.AddRange(database.Query("select PackageId from SchedulePackages where ScheduleId = @0 order by Position", schedule.ScheduleId)
                        .Select(row => row.Get<int>("PackageId")));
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

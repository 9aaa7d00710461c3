namespace QuabeNix.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;
    using QuabeNix.ZALVOTODeploy;

    public sealed class DetailReportDefinitionId : EntityId
    {
        public DetailReportDefinitionId(int value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// A notification that a deployment can send when it ends: the console lists, imports and exports them, and a
    /// deployment names the one it sends by its id.
    /// </summary>
    public sealed class DetailReportDefinition : ITransferable
    {
        private const string TransferName = "ReportDefinition";

        private DetailReportDefinition([NotNull] string name)
        {
            Name = name;
        }

        /// <summary>
        /// Published after a definition was saved.
        /// </summary>
        [NotNull]
        public static NotifyPublisher Saved { get; } = new NotifyPublisher();

        /// <summary>
        /// The definition's row; null until it is first saved.
        /// </summary>
        [CanBeNull]
        public DetailReportDefinitionId Id { get; private set; }

        [NotNull]
        public string Name { get; set; }

        /// <summary>
        /// Whether it is a schedule report (New > Schedule Report) rather than a deployment one.
        /// </summary>
        public bool IsScheduleReport { get; set; }

        [NotNull]
        public static List<DetailReportDefinition> OpenAll()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query("select DetailReportDefinitionId, Name, IsScheduleReport from DetailReportDefinitions order by DetailReportDefinitionId")
                    .Select(row => new DetailReportDefinition(row.Get<string>("Name") ?? string.Empty) { Id = new DetailReportDefinitionId(row.Get<int>("DetailReportDefinitionId")), IsScheduleReport = row.Get<bool>("IsScheduleReport") })
                    .ToList();
            }
        }

        /// <summary>
        /// A new, unsaved definition from what Export wrote; null if the map is not a report definition.
        /// </summary>
        [CanBeNull]
        public static DetailReportDefinition Import([CanBeNull] TransferMap transfer)
        {
            if (transfer == null || !transfer.Name.Equals(TransferName, StringComparison.Ordinal))
            {
                return null;
            }

            return new DetailReportDefinition(transfer["Name"] ?? string.Empty) { IsScheduleReport = transfer["IsScheduleReport"] == bool.TrueString };
        }

        [CanBeNull]
        public static DetailReportDefinition Import([CanBeNull] Transfer transfer)
        {
            return Import(transfer as TransferMap);
        }

        public void Save()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                if (Id == null)
                {
                    database.Execute("insert into DetailReportDefinitions (Name, IsScheduleReport) values (@0, @1)", Name, IsScheduleReport);
                    Id = new DetailReportDefinitionId(Convert.ToInt32(database.ExecuteScalar("select last_insert_rowid()")));
                }
                else
                {
                    database.Execute("update DetailReportDefinitions set Name = @1 where DetailReportDefinitionId = @0", Id, Name);
                }
            }

            Saved.Publish();
        }

        /// <summary>
        /// Removes the saved definition; the lists that follow Saved drop it.
        /// </summary>
        public void Delete()
        {
            if (Id == null)
            {
                return;
            }

            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("delete from DetailReportDefinitions where DetailReportDefinitionId = @0", Id);
            }

            Saved.Publish();
        }

        public TransferMap ToTransfer()
        {
            var map = new TransferMap(TransferName);
            map.Add("Name", Name, false);
            map.Add("IsScheduleReport", IsScheduleReport ? bool.TrueString : null, true);
            return map;
        }

        /// <summary>
        /// A new, unsaved definition of that name.
        /// </summary>
        [NotNull]
        public static DetailReportDefinition Create([NotNull] string name)
        {
            return new DetailReportDefinition(name);
        }
    }
}

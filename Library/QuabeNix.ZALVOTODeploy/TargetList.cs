namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;

    /// <summary>
    /// A named list of target computers.
    /// </summary>
    public sealed class TargetList
    {
        [CanBeNull]
        public TargetListId TargetListId { get; set; }

        [NotNull]
        public string Name { get; set; } = string.Empty;

        [CanBeNull]
        public string Description { get; set; }

        [NotNull]
        public List<string> Computers { get; } = new List<string>();

        [NotNull]
        public static IEnumerable<TargetList> OpenAll()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                var lists = database.Query("select * from TargetLists order by Name").Select(row => new TargetList
                    {
                        TargetListId = new TargetListId(row.Get<int>("TargetListId")),
                        Name = row.Get<string>("Name"),
                        Description = row.Get<string>("Description"),
                    }).ToList();
                foreach (var list in lists)
                {
                    list.Computers.AddRange(database.Query("select Name from TargetListComputers where TargetListId = @0 order by rowid", list.TargetListId).Select(row => row.Get<string>("Name")));
                }

                return lists;
            }
        }

        /// <summary>
        /// Writes the list and its computers; a new list gets its id.
        /// </summary>
        public void Save()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            using (var transaction = database.BeginTransaction())
            {
                if (TargetListId == null)
                {
                    database.Execute("insert into TargetLists (Name, Description) values (@0, @1)", Name, Description);
                    TargetListId = new TargetListId(Convert.ToInt32(database.ExecuteScalar("select last_insert_rowid()")));
                }
                else
                {
                    database.Execute("update TargetLists set Name = @1, Description = @2 where TargetListId = @0", TargetListId, Name, Description);
                    database.Execute("delete from TargetListComputers where TargetListId = @0", TargetListId);
                }

                foreach (var computer in Computers)
                {
                    database.Execute("insert into TargetListComputers (TargetListId, Name) values (@0, @1)", TargetListId, computer);
                }

                transaction.Commit();
            }
        }
    }

    public sealed class TargetListId : EntityId
    {
        public TargetListId(int value)
            : base(value)
        {
        }
    }
}

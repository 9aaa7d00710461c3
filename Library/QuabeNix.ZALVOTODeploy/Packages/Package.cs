namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;

    /// <summary>
    /// A package of the console's package tree; its definition holds what a deployment of it runs.
    /// </summary>
    public sealed class Package
    {
        private Package()
        {
        }

        /// <summary>
        /// A new package of the name, not saved yet: Save writes it, in the folder of FolderId, with its Steps.
        /// </summary>
        public Package([NotNull] string name)
        {
            Path = name;
        }

        /// <summary>
        /// Published when a package has been saved.
        /// </summary>
        [NotNull]
        public static NotifyPublisher Saved { get; } = new NotifyPublisher();

        [NotNull]
        public PackageId Id => new PackageId(PackageId);

        /// <summary>
        /// The path of the folder that Save writes the new package in; none for the top.
        /// </summary>
        [CanBeNull]
        public string FolderId { get; set; }

        /// <summary>
        /// The steps that Save writes to the new package's definition.
        /// </summary>
        [NotNull]
        public List<PackageStep> Steps { get; } = new List<PackageStep>();

        public int PackageId { get; private set; }

        /// <summary>
        /// The package's place and name in the package tree, as Folder\Name.
        /// </summary>
        [NotNull]
        public string Path { get; private set; }

        public int PackageDefinitionId { get; private set; }

        [CanBeNull]
        public static Package Open(int packageId)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                var row = database.Query("select * from Packages where PackageId = @0", packageId).FirstOrDefault();
                return row == null ? null : new Package { PackageId = packageId, Path = row.Get<string>("Path"), PackageDefinitionId = row.Get<int>("PackageDefinitionId") };
            }
        }

        /// <summary>
        /// The package as it is saved now; this one when it is no longer saved.
        /// </summary>
        [NotNull]
        public Package OpenPackage() => Open(PackageId) ?? this;

        public static bool? GetRunAsLocalSystem(int packageId)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query("select RunAsLocalSystem from PackageDefinitions where PackageDefinitionId = (select PackageDefinitionId from Packages where PackageId = @0)", packageId).Select(row => row.Get<bool?>("RunAsLocalSystem")).FirstOrDefault();
            }
        }

        /// <summary>
        /// Writes a new package at the path, with a definition of its own that has no steps yet; returns its id.
        /// </summary>
        public static int New([NotNull] string path)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            using (var transaction = database.BeginTransaction())
            {
                database.Execute("insert into PackageDefinitions default values");
                var definitionId = System.Convert.ToInt32(database.ExecuteScalar("select last_insert_rowid()"));
                database.Execute("insert into Packages (Path, PackageDefinitionId) values (@0, @1)", path, definitionId);
                var packageId = System.Convert.ToInt32(database.ExecuteScalar("select last_insert_rowid()"));
                transaction.Commit();
                return packageId;
            }
        }

        /// <summary>
        /// Writes the new package, in its folder, with its steps.
        /// </summary>
        public void Save()
        {
            Path = FolderId == null ? Path : FolderId + "\\" + Path;
            PackageId = New(Path);
            PackageDefinitionId = Assert.NotNull(Open(PackageId)).PackageDefinitionId;
            Assert.NotNull(PackageDefinition.Open(PackageDefinitionId)).Save(Steps);
            Saved.Publish();
        }

        /// <summary>
        /// The package's description, as the package editor's details show it.
        /// </summary>
        [CanBeNull]
        public static string GetDescription(int packageId)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query("select Description from Packages where PackageId = @0", packageId).Select(row => row.Get<string>("Description")).FirstOrDefault();
            }
        }

        public static void SetDescription(int packageId, [CanBeNull] string description)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("update Packages set Description = @1 where PackageId = @0", packageId, description);
            }
        }

        /// <summary>
        /// Gives the package a new place and name in the package tree.
        /// </summary>
        public static void Move(int packageId, [NotNull] string path)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("update Packages set Path = @1 where PackageId = @0", packageId, path);
            }
        }
    }
}

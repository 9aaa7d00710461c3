namespace QuabeNix.Data
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;

    /// <summary>
    /// The program's SQLite database file. A missing file is created with the current schema; a file whose
    /// schema version is older is not ready until the console upgrades it.
    /// </summary>
    public sealed class DatabaseManager
    {
        private readonly int _schemaVersion;

        public DatabaseManager([NotNull] string fileName, [NotNull] string schema, int schemaVersion)
        {
            FileName = Path.GetFullPath(fileName);
            _schemaVersion = schemaVersion;
            if (!File.Exists(FileName))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                using (var database = NewDatabase())
                using (var transaction = database.BeginTransaction())
                {
                    database.Execute(schema);
                    database.Execute("pragma user_version = " + schemaVersion);
                    transaction.Commit();
                }
            }
        }

        [CanBeNull]
        public static DatabaseManager Current { get; set; }

        [NotNull]
        public string FileName { get; }

        public bool IsNotReady
        {
            get
            {
                using (var database = NewDatabase(readOnly: true))
                {
                    return Convert.ToInt32(database.ExecuteScalar("pragma user_version")) < _schemaVersion;
                }
            }
        }

        /// <summary>
        /// Opens a connection. A read-only one begins its transactions deferred, without taking the write
        /// lock up front.
        /// </summary>
        [NotNull]
        public Database NewDatabase(bool readOnly = false)
        {
            return new Database(FileName, readOnly);
        }

        /// <summary>
        /// Compresses the backups kept beside the database (name.version.bak) of the given version and later,
        /// each into a .gz of its own, which Decompress restores.
        /// </summary>
        public void CompressBackupFiles([NotNull] Version fromVersion)
        {
            var prefix = Path.GetFileName(FileName) + ".";
            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(FileName), prefix + "*.bak"))
            {
                Version version;
                var name = Path.GetFileName(file);
                if (!Version.TryParse(name.Substring(prefix.Length, name.Length - prefix.Length - 4), out version) || version < fromVersion)
                {
                    continue;
                }

                using (var source = File.OpenRead(file))
                using (var target = new GZipStream(File.Create(file + ".gz"), CompressionMode.Compress))
                {
                    source.CopyTo(target);
                }

                File.Delete(file);
            }
        }

        [NotNull]
        public static StringDatabaseSetting CreateStringSetting([NotNull] string name, [CanBeNull] string defaultValue, [CanBeNull] Action<string> validator)
        {
            return new StringDatabaseSetting(name, defaultValue, validator);
        }

        [NotNull]
        public static StringDatabaseSetting CreateStringSetting([NotNull] string name, [CanBeNull] string defaultValue)
        {
            return new StringDatabaseSetting(name, defaultValue, null);
        }

        [CanBeNull]
        public static string ReadSetting([NotNull] string name, [CanBeNull] string defaultValue)
        {
            using (var database = Assert.NotNull(Current).NewDatabase(readOnly: true))
            {
                var rows = database.Query("select Value from Settings where Name = @0", name);
                return rows.Count == 0 ? defaultValue : rows.First()["Value"] as string;
            }
        }

        public static void WriteSetting([NotNull] string name, [CanBeNull] string value)
        {
            using (var database = Assert.NotNull(Current).NewDatabase())
            {
                database.Execute("insert or replace into Settings (Name, Value) values (@0, @1)", name, value);
            }
        }
    }
}

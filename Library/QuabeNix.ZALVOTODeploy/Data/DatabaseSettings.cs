namespace QuabeNix.Data
{
    using System.IO;

    /// <summary>
    /// The ZALVOTO Deploy database: its file and the schema it is created with.
    /// </summary>
    public static class DatabaseSettings
    {
        /// <summary>
        /// The schema version of this release; a database of an older one needs the console to upgrade it.
        /// </summary>
        public const int SchemaVersion = 4;

        [NotNull]
        public static string DefaultFileName
        {
            get { return Path.Combine(AppDetails.Default.DataDir, "ZALVOTODeploy.db"); }
        }

        /// <summary>
        /// Opens the database file, creating it when it is missing. An empty name means the default file, and
        /// keeps the database already opened by this program.
        /// </summary>
        public static void Initialize([NotNull] string fileName)
        {
            if (fileName.IsEmpty())
            {
                if (DatabaseManager.Current != null)
                {
                    return;
                }

                fileName = DefaultFileName;
            }

            DatabaseManager.Current = new DatabaseManager(fileName, ReadSchema(), SchemaVersion);
        }

        [NotNull]
        private static string ReadSchema()
        {
            using (var stream = typeof(DatabaseSettings).Assembly.GetManifestResourceStream("QuabeNix.ZALVOTODeploy.Data.Schema.sql"))
            using (var reader = new StreamReader(Assert.NotNull(stream)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

namespace QuabeNix.Data.SQLite
{
    public static class SqliteConnection
    {
        /// <summary>
        /// Closes the pooled connections, so that the next one sees the file as it is now.
        /// </summary>
        public static void ClearAllPools()
        {
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        }
    }
}

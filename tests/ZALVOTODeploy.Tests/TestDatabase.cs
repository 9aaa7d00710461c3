using System.IO;
using QuabeNix.Data;

namespace ZALVOTODeploy.Tests
{
    internal static class TestDatabase
    {
        /// <summary>
        /// Opens a new database of the test's own, as the programs open theirs.
        /// </summary>
        public static string Create()
        {
            var file = Path.Combine(TestFolder.Create(), "ZALVOTODeploy.db");
            DatabaseSettings.Initialize(file);
            return file;
        }

        public static void Execute(string sql, params object[] args)
        {
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(sql, args);
            }
        }
    }
}

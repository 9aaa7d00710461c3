namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;

    /// <summary>
    /// A folder of the package tree that was made as such (Folders); the folders that packages' paths name need no row.
    /// </summary>
    public static class PackageFolder
    {
        /// <summary>
        /// The paths (Folder\...\Name) of the folders made as such.
        /// </summary>
        [NotNull]
        public static List<string> GetPaths()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query("select Path from Folders order by Path").Select(row => row.Get<string>("Path")).ToList();
            }
        }

        public static void New([NotNull] string path)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("insert or ignore into Folders (Path) values (@0)", path);
            }
        }
    }
}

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

        /// <summary>
        /// Gives the folder at the path, and its subfolders, the new path in its place.
        /// </summary>
        public static void Move([NotNull] string path, [NotNull] string newPath)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute(@"update or replace Folders set Path = @1 || substr(Path, length(@0) + 1)
                                   where Path = @0 or substr(Path, 1, length(@0) + 1) collate nocase = @0 || '\'", path, newPath);
            }
        }
    }
}

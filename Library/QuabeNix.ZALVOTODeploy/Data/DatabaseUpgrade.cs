namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.IO;
    using QuabeNix.Data;

    /// <summary>
    /// The database file that an older Free edition left in the data folder, which the console can take over.
    /// </summary>
    public static class DatabaseUpgradeFree
    {
        [NotNull]
        private static string FileName => Path.Combine(AppDetails.Default.DataDir, "ZALVOTODeploy Free.db");

        public static bool CanUpgrade => File.Exists(FileName);

        public static DateTime DatabaseModifiedDate => DatabaseUpgrade.GetModifiedDate(FileName);

        public static void Upgrade() => DatabaseUpgrade.Upgrade(FileName);
    }

    /// <summary>
    /// The database file that an older Pro edition left in the data folder, which the console can take over.
    /// </summary>
    public static class DatabaseUpgradePro
    {
        [NotNull]
        private static string FileName => Path.Combine(AppDetails.Default.DataDir, "ZALVOTODeploy Pro.db");

        public static DateTime DatabaseModifiedDate => DatabaseUpgrade.GetModifiedDate(FileName);

        public static void Upgrade() => DatabaseUpgrade.Upgrade(FileName);
    }

    internal static class DatabaseUpgrade
    {
        public static DateTime GetModifiedDate([NotNull] string fileName) => File.Exists(fileName) ? File.GetLastWriteTime(fileName) : DateTime.MinValue;

        /// <summary>
        /// Copies the older database over the current one and opens it; an older schema leaves it not ready until upgraded.
        /// </summary>
        public static void Upgrade([NotNull] string fileName)
        {
            var current = Assert.NotNull(DatabaseManager.Current).FileName;
            File.Copy(fileName, current, true);
            DatabaseSettings.Initialize(current);
        }
    }
}

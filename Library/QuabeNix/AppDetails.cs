namespace QuabeNix
{
    using System;
    using System.IO;

    /// <summary>
    /// Where the product is installed and where it keeps its data.
    /// </summary>
    public sealed class AppDetails
    {
        private static readonly AppDetails _default = new AppDetails("ZALVOTO Deploy");

        private AppDetails([NotNull] string productName)
        {
            ProductName = productName;
        }

        [NotNull]
        public static AppDetails Default
        {
            get { return _default; }
        }

        [NotNull]
        public string ProductName { get; }

        /// <summary>
        /// The folder of the installed programs.
        /// </summary>
        [NotNull]
        public string InstallDir
        {
            get { return AppInfo.Entry.AssemblyDirectory; }
        }

        /// <summary>
        /// The folder shared by all users and the service, which holds the database and the logs.
        /// </summary>
        [NotNull]
        public string DataDir
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductName); }
        }
    }
}

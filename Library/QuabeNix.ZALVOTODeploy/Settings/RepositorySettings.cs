namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.IO;
    using QuabeNix.Data;

    /// <summary>
    /// The package repository: the folder that packages' files are kept in, and the test of it that the
    /// service runs and the console shows.
    /// </summary>
    public sealed class RepositorySettings
    {
        private static readonly RepositorySettings _current = new RepositorySettings();

        [NotNull]
        public static RepositorySettings Current
        {
            get { return _current; }
        }

        [NotNull]
        public StringDatabaseSetting Path { get; } = DatabaseManager.CreateStringSetting("Repository.Path", @"%PUBLIC%\Documents\ZALVOTO Deploy\Repository");

        [NotNull]
        public string ExpandedPath
        {
            get { return Environment.ExpandEnvironmentVariables(Path.Value ?? string.Empty); }
        }

        /// <summary>
        /// Set while a test of the repository is asked for and not yet done.
        /// </summary>
        [NotNull]
        public DatabaseSetting<bool> IsTesting { get; } = new DatabaseSetting<bool>("Repository.IsTesting", false);

        /// <summary>
        /// The last test's failure; empty when the repository was found.
        /// </summary>
        [NotNull]
        public StringDatabaseSetting TestError { get; } = DatabaseManager.CreateStringSetting("Repository.TestError", string.Empty);

        public void StartTesting(bool isTesting)
        {
            IsTesting.Value = isTesting;
        }

        /// <summary>
        /// Checks that the repository folder can be listed, and records the result.
        /// </summary>
        public void Test()
        {
            try
            {
                Directory.GetFileSystemEntries(ExpandedPath);
                TestError.Value = string.Empty;
            }
            catch (Exception ex)
            {
                TestError.Value = ex.Message;
            }

            IsTesting.Value = false;
        }
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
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

        /// <summary>
        /// The repository's folders (as "\folder\") whose files are not listed as unused, one a line.
        /// </summary>
        [NotNull]
        public StringDatabaseSetting Exclusions { get; } = DatabaseManager.CreateStringSetting("Repository.Exclusions", string.Empty);

        /// <summary>
        /// The files under the repository that no package step refers to (as the runner expands them) and no exclusion
        /// holds, as "\folder\file".
        /// </summary>
        [NotNull]
        public List<string> GetUnusedFiles()
        {
            var root = ExpandedPath.TrimEnd('\\', '/');
            if (!Directory.Exists(root))
            {
                return new List<string>();
            }

            HashSet<string> used;
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                used = new HashSet<string>(database.Query("select InstallFile, Files from PackageSteps")
                    .SelectMany(row => row.Get<string>("Files").SplitLines(true).Concat(new[] { row.Get<string>("InstallFile") }))
                    .Where(file => !file.IsEmpty())
                    .Select(Integration.PackageRunnerStep.ExpandFile), StringComparer.OrdinalIgnoreCase);
            }

            var exclusions = Exclusions.Value.AsString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories)
                .Where(file => !used.Contains(file))
                .Select(file => file.Substring(root.Length).Replace('/', '\\'))
                .Where(file => !exclusions.Any(folder => file.StartsWith(folder, StringComparison.OrdinalIgnoreCase)))
                .ToList();
        }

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

namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using QuabeNix.Controls;

    /// <summary>
    /// The package repository's settings, as the preferences window shows them: the folder is the Repository.Path
    /// setting that the service tests and deploys from.
    /// </summary>
    public sealed class RepositorySettingsViewModel : NotifyObject
    {
        [NotNull]
        public static RepositorySettingsViewModel Current { get; } = new RepositorySettingsViewModel();

        public string Path
        {
            get { return RepositorySettings.Current.Path.Value; }
            set
            {
                RepositorySettings.Current.Path.Value = value;
                RepositorySettings.Current.StartTesting(true);
                RefreshTestError();
                NotifyPropertyChanged(nameof(Path));
                NotifyPropertyChanged(nameof(ExpandedPath));
                NotifyPropertyChanged(nameof(UnusedFiles));
            }
        }

        [NotNull]
        public string ExpandedPath
        {
            get { return RepositorySettings.Current.ExpandedPath; }
        }

        /// <summary>
        /// The service's last test of the folder; empty when it was found.
        /// </summary>
        public string TestError
        {
            get { return RepositorySettings.Current.TestError.Value; }
        }

        /// <summary>
        /// Reads TestError again once the service has done the test asked for (its thread looks every 5 seconds):
        /// after StartTesting, and when the panel is shown.
        /// </summary>
        public void RefreshTestError()
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                for (var second = 0; second < 60 && RepositorySettings.Current.IsTesting.Value; second++)
                {
                    System.Threading.Thread.Sleep(1000);
                }

                NotifyPropertyChanged(nameof(TestError));
            });
        }
    
        /// <summary>
        /// The folders whose files are not listed as unused (the Repository.Exclusions setting).
        /// </summary>
        [NotNull]
        public List<ExclusionViewModel> ExclusionList
        {
            get { return RepositorySettings.Current.Exclusions.Value.AsString().Split('\n').Where(line => line.IsNotEmpty()).Select(line => new ExclusionViewModel(line)).ToList(); }
        }

        /// <summary>
        /// The repository's files that no package step refers to, outside the excluded folders.
        /// </summary>
        [NotNull]
        public List<UnusedFileViewModel> UnusedFiles
        {
            get { return RepositorySettings.Current.GetUnusedFiles().Select(file => new UnusedFileViewModel(file)).ToList(); }
        }

        /// <summary>
        /// Adds the folder that the parameter names (as "\folder\") to the exclusions.
        /// </summary>
        [NotNull]
        public ICommand ExcludeFolder => new RelayCommand<string>(Exclude);

        private void Exclude([NotNull] string folder)
        {
            if (ExclusionList.Any(exclusion => exclusion.Path == folder))
            {
                return;
            }

            RepositorySettings.Current.Exclusions.Value = string.Join("\n", ExclusionList.Select(exclusion => exclusion.Path).Concat(new[] { folder }));
            NotifyPropertyChanged(nameof(ExclusionList));
            NotifyPropertyChanged(nameof(UnusedFiles));
        }
    }

    /// <summary>
    /// An excluded folder of the repository, as "\folder\".
    /// </summary>
    public sealed class ExclusionViewModel
    {
        public ExclusionViewModel([NotNull] string path)
        {
            Path = path;
        }

        [NotNull]
        public string Path { get; }

        /// <summary>
        /// The folder: ExclusionWindow's row shows it, and the window opens it when the row is double-clicked.
        /// </summary>
        public override string ToString() => Path;
    }

    /// <summary>
    /// A file of the repository that no package step refers to, as "\folder\file".
    /// </summary>
    public sealed class UnusedFileViewModel
    {
        public UnusedFileViewModel([NotNull] string directoryFileName)
        {
            DirectoryFileName = directoryFileName;
        }

        [NotNull]
        public string DirectoryFileName { get; }
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;
    using QuabeNix.ZALVOTODeploy.Deployments;

    /// <summary>
    /// The console's data as a whole: it loads the packages and their folders from the database.
    /// </summary>
    public sealed class AppViewModel
    {
        [NotNull]
        public static AppViewModel Current { get; } = new AppViewModel();

        /// <summary>
        /// Published before the view-models are dropped, as when the console closes.
        /// </summary>
        [NotNull]
        public NotifyPublisher Unloading { get; } = new NotifyPublisher();

        /// <summary>
        /// Published when the view-models have been read.
        /// </summary>
        [NotNull]
        public NotifyPublisher Loading { get; } = new NotifyPublisher();

        public bool Loaded { get; private set; }

        /// <summary>
        /// Reads the packages. A package's path is Folder\...\Name: each folder on the way is a folder of the tree.
        /// </summary>
        public void Load()
        {
            Loaded = false;
            var folders = new Dictionary<string, FolderViewModel>(StringComparer.OrdinalIgnoreCase);
            var rootFolders = new List<FolderViewModel>();
            var rootPackages = new List<PackageViewModel>();
            var allPackages = new List<PackageViewModel>();
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                foreach (var row in database.Query("select PackageId, Path from Packages order by Path"))
                {
                    var package = new PackageViewModel(new PackageId(row.Get<int>("PackageId")), row.Get<string>("Path"));
                    allPackages.Add(package);
                    var parts = package.Path.Split('\\');
                    FolderViewModel parent = null;
                    for (var i = 1; i < parts.Length; i++)
                    {
                        var path = string.Join("\\", parts.Take(i));
                        if (!folders.TryGetValue(path, out var folder))
                        {
                            folders.Add(path, folder = new FolderViewModel(path));
                            if (parent == null)
                            {
                                rootFolders.Add(folder);
                            }
                            else
                            {
                                parent.Node.AddChild(folder.Node);
                            }
                        }

                        parent = folder;
                    }

                    if (parent == null)
                    {
                        rootPackages.Add(package);
                    }
                    else
                    {
                        parent.Node.AddChild(package.Node);
                    }
                }
            }

            PackageViewModel.RootPackages.ResetWith(rootPackages);
            FolderViewModel.RootFolders.ResetWith(rootFolders);
            PackageViewModel.AllPackages.ResetWith(allPackages);
            DeploymentViewModel.Refresh();
            ScheduleViewModel.Refresh();
            TargetListViewModel.Refresh();
            Loaded = true;
            Loading.Publish();
        }

        public void Unload()
        {
            Unloading.Publish();
            Loaded = false;
        }
    }
}

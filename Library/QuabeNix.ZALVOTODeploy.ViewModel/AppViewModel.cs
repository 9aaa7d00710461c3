namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using QuabeNix.Data;
    using QuabeNix.MainTree;
    using QuabeNix.ZALVOTODeploy.Deployments;
    using QuabeNix.ZALVOTODeploy.Packages;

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
            // A reload: what shows the view-models keeps its place before they are replaced (MainWindow, DeploymentList).
            if (Loaded)
            {
                Unloading.Publish();
            }

            Loaded = false;
            var expanded = new HashSet<FolderId>(FolderViewModel.AllFolders.Where(folder => folder.Node.IsExpanded).Select(folder => folder.Id));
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

                foreach (var path in PackageFolder.GetPaths())
                {
                    AddFolder(path, folders, rootFolders);
                }
            }

            // The folders expanded in the tree stay expanded.
            folders.Values.Where(folder => expanded.Contains(folder.Id)).ForEach(folder => folder.Node.IsExpanded = true);
            PackageViewModel.RootPackages.ResetWith(rootPackages);
            FolderViewModel.RootFolders.ResetWith(rootFolders);
            FolderViewModel.AllFolders.ResetWith(folders.Values);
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

        /// <summary>
        /// Writes a new package in the folder (at the top without one) and reads the tree again; returns the package.
        /// </summary>
        [NotNull]
        public PackageViewModel NewPackage([CanBeNull] FolderViewModel folder)
        {
            var id = Package.New(GetNewPath(folder, DeployAppStrings.Menu_New_Package));
            Load();
            return Assert.NotNull(PackageViewModel.Get(new PackageId(id)));
        }

        /// <summary>
        /// Writes, in the folder (at the top without one), a new package of each Package element of the files that
        /// PackagePage's export writes, with its name, description, options and steps, and reads the tree again;
        /// returns the packages. A nested package step that deploys a package of the files deploys its new one.
        /// </summary>
        [NotNull]
        public List<PackageViewModel> ImportPackages([NotNull] IEnumerable<string> files, [CanBeNull] FolderViewModel folder) =>
            ImportPackages(files.SelectMany(file => XDocument.Load(file).Root?.Elements("Package") ?? Enumerable.Empty<XElement>()).Select(TransferFormat.Xml.Parse).ToList(), folder);

        [NotNull]
        private List<PackageViewModel> ImportPackages([NotNull] List<TransferMap> maps, [CanBeNull] FolderViewModel folder)
        {
            var ids = new List<PackageId>();
            var newIds = new Dictionary<string, int>();
            foreach (var map in maps)
            {
                ids.Add(new PackageId(Package.New(GetNewPath(folder, map["Name"] ?? DeployAppStrings.Menu_New_Package))));
                newIds[map["Id"] ?? string.Empty] = ids.Last().Value;
                Load();
            }

            for (var index = 0; index < maps.Count; index++)
            {
                var package = Assert.NotNull(PackageViewModel.Get(ids[index]));
                package.ReadTransfer(maps[index]);
                var steps = maps[index].Pairs.Where(pair => pair.Key.StartsWith("Step")).Select(pair => PackageStep.Import(TransferFormat.Json.ParseOrDefault(pair.Value))).ToList();
                foreach (var nested in steps.OfType<NestedPackageStep>().Where(step => newIds.ContainsKey(step.NestedPackageId.ToString())))
                {
                    nested.NestedPackageId = newIds[nested.NestedPackageId.ToString()];
                }

                package.Steps.AddItems(steps.Select(step => PackageStepViewModel.Create(package.Definition, step)));
                package.Save();
            }

            return ids.Select(id => Assert.NotNull(PackageViewModel.Get(id))).ToList();
        }

        /// <summary>
        /// Writes a new folder in the folder (at the top without one) and reads the tree again; returns the folder.
        /// </summary>
        [NotNull]
        public FolderViewModel NewFolder([CanBeNull] FolderViewModel parent)
        {
            var path = GetNewPath(parent, DeployAppStrings.Menu_New_Folder);
            PackageFolder.New(path);
            Load();
            return Assert.NotNull(FolderViewModel.Get(new FolderId(path)));
        }

        /// <summary>
        /// Moves the package into the folder (to the top without one), as a drop on the tree does.
        /// </summary>
        [NotNull]
        public PackageViewModel MovePackage([NotNull] PackageViewModel package, [CanBeNull] FolderViewModel folder)
        {
            Package.Move(package.Id.Value, folder == null ? package.Name : folder.Id.Path + "\\" + package.Name);
            Load();
            return Assert.NotNull(PackageViewModel.Get(package.Id));
        }

        /// <summary>
        /// Moves, or copies, the packages among the nodes into the folder of the node they were dropped or pasted on:
        /// that folder, or the one that holds the package there (the top outside folders); none on another node, as
        /// MainWindowTree.CanDropOnNode has it. MainWindowTree calls it once the tree's PreviewNodeMove allows the move; a
        /// paste copies. A folder among the nodes moves there with its subfolders and packages. Returns the moved nodes at
        /// their new places, which the tree selects again (a moved folder's key, its path, is not the one it had).
        /// </summary>
        [NotNull]
        public List<MainTreeNode> MoveNodes([NotNull] IEnumerable<MainTreeNode> nodes, [CanBeNull] MainTreeNode newParent, bool copy)
        {
            if (newParent != null && !(newParent is FolderViewModelNode) && !(newParent is PackageViewModelNode))
            {
                return new List<MainTreeNode>();
            }

            var folder = (newParent as FolderViewModelNode ?? newParent?.ParentNode as FolderViewModelNode)?.ViewModel;
            var packages = nodes.OfType<PackageViewModelNode>().Select(node => node.ViewModel).ToList();
            var folders = nodes.OfType<FolderViewModelNode>().Select(node => node.ViewModel).ToList();
            if (copy)
            {
                ImportPackages(packages.Select(package => package.ToTransfer()).ToList(), folder);
                return new List<MainTreeNode>();
            }

            packages.ForEach(package => MovePackage(package, folder));
            var paths = folders.Select(moved => MoveFolder(moved, folder)).ToList();
            return packages.Select(package => (MainTreeNode)Assert.NotNull(PackageViewModel.Get(package.Id)).Node)
                .Concat(paths.Select(FolderViewModel.FindFolder).Where(moved => moved != null).Select(moved => moved.Node)).ToList();
        }

        /// <summary>
        /// Moves the folder, with its subfolders and packages, into the folder (to the top without one); not into itself.
        /// Returns its path after, its expanded subfolders still expanded.
        /// </summary>
        [NotNull]
        private string MoveFolder([NotNull] FolderViewModel moved, [CanBeNull] FolderViewModel folder)
        {
            var path = moved.Id.Path;
            var newPath = folder == null ? moved.Name : folder.Id.Path + "\\" + moved.Name;
            if ((newPath + "\\").StartsWith(path + "\\", StringComparison.OrdinalIgnoreCase))
            {
                return path;
            }

            var expanded = FolderViewModel.AllFolders.Where(item => item.Node.IsExpanded && (item.Id.Path + "\\").StartsWith(path + "\\", StringComparison.OrdinalIgnoreCase))
                .Select(item => newPath + item.Id.Path.Substring(path.Length)).ToList();
            PackageFolder.Move(path, newPath);
            PackageViewModel.AllPackages.Where(package => package.Path.StartsWith(path + "\\", StringComparison.OrdinalIgnoreCase))
                .ForEach(package => Package.Move(package.Id.Value, newPath + package.Path.Substring(path.Length)));
            Load();
            expanded.ForEach(item => Assert.NotNull(FolderViewModel.FindFolder(item)).Node.IsExpanded = true);
            return newPath;
        }

        /// <summary>
        /// The path of a new item in the folder: the name, or the name with the first number that no item there has.
        /// </summary>
        [NotNull]
        private static string GetNewPath([CanBeNull] FolderViewModel folder, [NotNull] string name)
        {
            var prefix = folder == null ? string.Empty : folder.Id.Path + "\\";
            var taken = new HashSet<string>(PackageViewModel.AllPackages.Select(item => item.Path).Concat(FolderViewModel.AllFolders.Select(item => item.Id.Path)), StringComparer.OrdinalIgnoreCase);
            var path = prefix + name;
            for (var number = 2; taken.Contains(path); number++)
            {
                path = prefix + name + " (" + number + ")";
            }

            return path;
        }

        [NotNull]
        private static FolderViewModel AddFolder([NotNull] string path, [NotNull] Dictionary<string, FolderViewModel> folders, [NotNull] List<FolderViewModel> rootFolders)
        {
            if (folders.TryGetValue(path, out var folder))
            {
                return folder;
            }

            folders.Add(path, folder = new FolderViewModel(path));
            var index = path.LastIndexOf('\\');
            if (index < 0)
            {
                rootFolders.Add(folder);
            }
            else
            {
                AddFolder(path.Substring(0, index), folders, rootFolders).Node.AddChild(folder.Node);
            }

            return folder;
        }
    }
}

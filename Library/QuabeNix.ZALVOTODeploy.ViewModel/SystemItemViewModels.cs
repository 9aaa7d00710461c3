namespace QuabeNix.ZALVOTODeploy
{
    using QuabeNix.Containers;
    using QuabeNix.MainTree;
    using QuabeNix.ZALVOTODeploy.Deployments;
    using QuabeNix.ZALVOTODeploy.Library;
    using QuabeNix.ZALVOTODeploy.Schedules;

    /// <summary>
    /// A page of the console that is always in the tree, such as All Deployments.
    /// </summary>
    public abstract class SystemItemViewModel : IMainTreeNodeViewModel
    {
        protected SystemItemViewModel([NotNull] string name, int sortOrder)
        {
            Name = name;
            Node = new SystemItemViewModelNode(this);
            Node.DisplaySettings.SortOrder = sortOrder;
        }

        [NotNull]
        public string Name { get; }

        [NotNull]
        public MainTreeNode Node { get; }
    }

    public class SystemItemViewModelNode : MainTreeNode
    {
        public SystemItemViewModelNode([NotNull] SystemItemViewModel viewModel)
            : base(viewModel)
        {
            ViewModel = viewModel;
        }

        [NotNull]
        public SystemItemViewModel ViewModel { get; }

        public override string Name => ViewModel.Name;

        public override string NodeKey => "System:" + ViewModel.Name;
    }

    /// <summary>
    /// The node of the welcome page (the dashboard), which the tree selects at start when the interface settings say so.
    /// </summary>
    public sealed class WelcomePageViewModelNode : SystemItemViewModelNode
    {
        public WelcomePageViewModelNode([NotNull] SystemItemViewModel viewModel)
            : base(viewModel)
        {
        }
    }

    /// <summary>
    /// The system items at the top of the tree.
    /// </summary>
    public sealed class AllSystemItemsViewModel
    {
        private AllSystemItemsViewModel()
        {
            RootSystemItems.Add(AllDeploymentsViewModel.Current);
            RootSystemItems.Add(AllSchedulesViewModel.Current);
            RootSystemItems.Add(PackageLibraryViewModel.Current);
        }

        [NotNull]
        public static AllSystemItemsViewModel Current { get; } = new AllSystemItemsViewModel();

        [NotNull]
        public NotifyCollection<SystemItemViewModel> RootSystemItems { get; } = new NotifyCollection<SystemItemViewModel>();
    }
}

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    public sealed class AllDeploymentsViewModel : SystemItemViewModel
    {
        private AllDeploymentsViewModel()
            : base("All Deployments", -3)
        {
        }

        [NotNull]
        public static AllDeploymentsViewModel Current { get; } = new AllDeploymentsViewModel();
    }
}

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    public sealed class AllSchedulesViewModel : SystemItemViewModel
    {
        private AllSchedulesViewModel()
            : base("Schedules", -2)
        {
        }

        [NotNull]
        public static AllSchedulesViewModel Current { get; } = new AllSchedulesViewModel();
    }
}

namespace QuabeNix.ZALVOTODeploy.Library
{
    public sealed class PackageLibraryViewModel : SystemItemViewModel
    {
        private PackageLibraryViewModel()
            : base("Package Library", -1)
        {
        }

        [NotNull]
        public static PackageLibraryViewModel Current { get; } = new PackageLibraryViewModel();
    }
}

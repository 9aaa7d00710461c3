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
    public abstract class SystemItemViewModel : NotifyObject, IMainTreeNodeViewModel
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
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Containers;

    /// <summary>
    /// The All Deployments page: the deployments queued or running, and the history of those finished.
    /// </summary>
    public sealed class AllDeploymentsViewModel : SystemItemViewModel
    {
        private AllDeploymentsViewModel()
            : base("All Deployments", -3)
        {
            DeploymentViewModel.AllDeployments.Changed.Subscribe((sender, e) => UpdateActiveDeployments());
            DeploymentViewModel.AllDeployments.BindPropertyChanged((sender, e) => UpdateActiveDeployments());
        }

        [NotNull]
        public static AllDeploymentsViewModel Current { get; } = new AllDeploymentsViewModel();

        /// <summary>
        /// The deployments that are queued or running.
        /// </summary>
        [NotNull]
        public NotifyCollection<DeploymentViewModel> ActiveDeployments { get; } = new NotifyCollection<DeploymentViewModel>();

        /// <summary>
        /// The finished deployments, a page at a time.
        /// </summary>
        [NotNull]
        public DeploymentHistoryPagingViewModel History { get; } = new DeploymentHistoryPagingViewModel();

        private void UpdateActiveDeployments()
        {
            var active = DeploymentViewModel.AllDeployments.Where(item => item.IsRunning).ToList();
            if (!active.SequenceEqual(ActiveDeployments))
            {
                ActiveDeployments.ResetWith(active);
            }
        }

        /// <summary>
        /// The events that take the main window to the page.
        /// </summary>
        public static class CommandHandlers
        {
            [NotNull]
            public static NotifyPublisher OnGotoAllDeploymentsPage { get; } = new NotifyPublisher();

            [NotNull]
            public static NotifyPublisher<DeploymentId> OnGotoAllDeploymentsPageDeployment { get; } = new NotifyPublisher<DeploymentId>();

            [NotNull]
            public static NotifyPublisher<IEnumerable<DeploymentId>> GotoAllDeploymentsPageSelectDeployments { get; } = new NotifyPublisher<IEnumerable<DeploymentId>>();

            public static void GotoAllDeploymentsPageSelectDeploymentsPublish([NotNull] IEnumerable<DeploymentId> ids) => GotoAllDeploymentsPageSelectDeployments.Publish(ids);
        }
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

        /// <summary>
        /// Published to show the schedules selected on the Schedules page.
        /// </summary>
        [NotNull]
        public static NotifyPublisher<System.Collections.Generic.IEnumerable<ScheduleViewModel>> OnSelectSchedules { get; } = new NotifyPublisher<System.Collections.Generic.IEnumerable<ScheduleViewModel>>();

        /// <summary>
        /// Every schedule, as the page lists them.
        /// </summary>
        [NotNull]
        public QuabeNix.Containers.NotifyCollection<ScheduleViewModel> Schedules => ScheduleViewModel.AllSchedules;
    }
}

namespace QuabeNix.ZALVOTODeploy.Library
{
    public sealed partial class PackageLibraryViewModel : SystemItemViewModel
    {
        private PackageLibraryViewModel()
            : base("Package Library", -1)
        {
        }

        [NotNull]
        public static PackageLibraryViewModel Current { get; } = new PackageLibraryViewModel();
    }
}

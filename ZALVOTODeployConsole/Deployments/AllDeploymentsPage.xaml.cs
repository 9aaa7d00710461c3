/*
 * Routes navigation requests to the deployments page. Static handlers, hooked to view-model
 * command events, move the main window to the all-deployments node and then publish on one of
 * three static publishers. Each constructed page subscribes to those publishers and reacts by
 * selecting ActiveTab and, where ids are given, selecting them in List. A page that is not loaded
 * yet defers this to its next Loaded event. The page prints nothing itself and exposes List and
 * FinishedList as child report providers.
 */
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.Output;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    /// <summary>
    ///     Interaction logic for AllDeploymentsPage.xaml
    /// </summary>
    [PageControl(typeof(AllDeploymentsViewModel))]
    [PublicAPI]
    internal sealed partial class AllDeploymentsPage : AAUserControl, IReportSourceProvider
    {
        /// <summary>
        /// Static, so it is shared by all page instances: only the first Tabs load in the process
        /// forces ActiveTab, and later loads leave the tab selection alone.
        /// </summary>
        private static bool _activeTabForcedThisSession;
        /// <summary>
        /// The static handlers publish on these shared publishers, and each page subscribes to them
        /// in its constructor.
        /// </summary>
        [NotNull]
        private static readonly NotifyPublisher<DeploymentId> _gotoDeployment = new NotifyPublisher<DeploymentId>();
        [NotNull]
        private static readonly NotifyPublisher<IEnumerable<DeploymentId>> _gotoDeployments = new NotifyPublisher<IEnumerable<DeploymentId>>();
        [NotNull] private static readonly NotifyPublisher _gotoActiveTab = new NotifyPublisher();

        public AllDeploymentsPage()
        {
            InitializeComponent();
            // These subscriptions are made per instance on the shared publishers, so every
            // constructed page receives each notice.
            GotoDeployment.Subscribe(GotoDeploymentOnPublished);
            GotoDeployments.Subscribe(GotoDeploymentsOnPublished);
            _gotoActiveTab.Subscribe(GotoActiveTabOnPublished);

            Tabs.Loaded += (sender, args) =>
            {
                if(!_activeTabForcedThisSession)
                {
                    _activeTabForcedThisSession = true;
                    ActiveTab.IsSelected = true;
                }
            };
        }

        /// <summary>
        /// Hides the inherited DataContext and yields null when the context is not an
        /// AllDeploymentsViewModel.
        /// </summary>
        private AllDeploymentsViewModel DataContext
        {
            get
            {
                return base.DataContext as AllDeploymentsViewModel;
            }
        }

        [NotNull]
        public static INotifySubscriber<DeploymentId> GotoDeployment
        {
            get
            {
                return _gotoDeployment;
            }
        }

        [NotNull]
        public static INotifySubscriber<IEnumerable<DeploymentId>> GotoDeployments
        {
            get
            {
                return _gotoDeployments;
            }
        }

        bool IPrintSourceProviderBase.CanPrint
        {
            get
            {
                return false;
            }
        }

        IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
        {
            get
            {
                return PrintableControl.EmptyPrintSources;
            }
        }

        /// <summary>
        /// Forwards invalidation to the child providers that also implement
        /// IPrintSourceProviderBase, since the page holds no print source of its own.
        /// </summary>
        void IPrintSourceProviderBase.InvalidatePrintSource()
        {
            ((IReportSourceProvider)this).ChildProviders.OfType<IPrintSourceProviderBase>().ForEach(item => item.InvalidatePrintSource());
        }

        /// <summary>
        /// Builds a new list on each call from List and FinishedList, skipping either one when it
        /// is null, so the result may be empty.
        /// </summary>
        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
        {
            get
            {
                var output = new List<IReportSourceProvider>();
                if(List != null) { output.Add(List); }
                if(FinishedList != null) { output.Add(FinishedList); }
                return output;
            }
        }

        /// <summary>
        /// All three static handlers require AllDeploymentsViewModel.Current to be a non-null
        /// SystemItemViewModel, or the cast or the Node access throws; they navigate first and
        /// publish second.
        /// </summary>
        private static void GotoAllDeploymentsPageSelectDeploymentsOnPublished(IEnumerable<DeploymentId> ids)
        {
            App.MainWindow.GotoNode(((SystemItemViewModel)AllDeploymentsViewModel.Current).Node);
            _gotoDeployments.Publish(ids);
        }

        /// <summary>
        /// When the page is loaded, this acts at once; otherwise a local handler does the same work
        /// on the next Loaded and removes itself first, so it runs only once per notice.
        /// </summary>
        private void GotoDeploymentOnPublished(DeploymentId id)
        {
            if(IsLoaded)
            {
                ActiveTab.IsSelected = true;
                List?.SelectDeployment(id);
            }
            else
            {
                Loaded += onLoaded;
            }

            void onLoaded(object sender, RoutedEventArgs args)
            {
                Loaded -= onLoaded;
                ActiveTab.IsSelected = true;
                List?.SelectDeployment(id);
            }
        }

        /// <summary>
        /// Uses the same deferral as GotoDeploymentOnPublished, but the captured id sequence is
        /// handed to List as-is when the work finally runs.
        /// </summary>
        private void GotoDeploymentsOnPublished(IEnumerable<DeploymentId> deployments)
        {
            if(IsLoaded)
            {
                ActiveTab.IsSelected = true;
                List?.SelectDeployments(deployments);
            }
            else
            {
                Loaded += onLoaded;
            }

            void onLoaded(object sender, RoutedEventArgs args)
            {
                Loaded -= onLoaded;
                ActiveTab.IsSelected = true;
                List?.SelectDeployments(deployments);
            }
        }

        /// <summary>
        /// Only switches the tab; no deployment is selected.
        /// </summary>
        private void GotoActiveTabOnPublished()
        {
            if(IsLoaded)
            {
                ActiveTab.IsSelected = true;
            }
            else
            {
                Loaded += onLoaded;
            }

            void onLoaded(object sender, RoutedEventArgs args)
            {
                Loaded -= onLoaded;
                ActiveTab.IsSelected = true;
            }
        }

        private static void OnGotoAllDeploymentsPageOnPublished()
        {
            App.MainWindow.GotoNode(((SystemItemViewModel)AllDeploymentsViewModel.Current).Node);
            _gotoActiveTab.Publish();
        }

        private static void OnGotoAllDeploymentsPageDeploymentOnPublished(DeploymentId id)
        {
            App.MainWindow.GotoNode(((SystemItemViewModel)AllDeploymentsViewModel.Current).Node);
            _gotoDeployment.Publish(id);
        }

        /// <summary>
        /// Unlike the published handlers, this acts immediately without checking IsLoaded.
        /// </summary>
        public void ShowDeployment(DeploymentViewModel deployment)
        {
            ActiveTab.IsSelected = true;
            List?.SelectDeployment(deployment);
        }

        /// <summary>
        /// Wires the three view-model command events to the static handlers, so these subscriptions
        /// are not tied to any page instance.
        /// </summary>
        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            AllDeploymentsViewModel.CommandHandlers.OnGotoAllDeploymentsPage.Published += OnGotoAllDeploymentsPageOnPublished;
            AllDeploymentsViewModel.CommandHandlers.OnGotoAllDeploymentsPageDeployment.Published += OnGotoAllDeploymentsPageDeploymentOnPublished;
            AllDeploymentsViewModel.CommandHandlers.GotoAllDeploymentsPageSelectDeployments.Published += GotoAllDeploymentsPageSelectDeploymentsOnPublished;
        }
    }
}

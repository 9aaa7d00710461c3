/*
 * Hosts the package library page, where tab 0 shows the packages list and tab 1 the updates list.
 * Static handlers, registered on the library view model's commands, move the main window to the
 * library node and then publish a tab index and an optional package through a static publisher.
 * Every page instance subscribes to that publisher in its constructor and applies the request,
 * waiting for Loaded if the page isn't loaded yet. Changing the tab toggles both link flags and
 * points SelectedPackages at the active list's selection. ShowImportedLibraryPackages starts the
 * imports that can proceed, tallies the rest and opens a result window when any tally is nonzero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.Subscription;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace QuabeNix.ZALVOTODeploy.Library
{
    [PageControl(typeof(PackageLibraryViewModel))]
    [UsedImplicitly]
    internal sealed partial class LibraryPage : AAUserControl, IReportSourceProvider
    {
        public LibraryPage()
        {
            InitializeComponent();

            // The publisher is static, so each constructed page receives every tab request
            // published after it subscribes.
            OnGotoTab.Subscribe(OnGotoTab_Published);
        }

        /// <summary>
        /// Reads the main window's current page on the view-model thread and yields null when that
        /// page isn't a LibraryPage.
        /// </summary>
        public static LibraryPage Current => ViewModelThreads.Invoke(() => App.MainWindow.CurrentPage as LibraryPage);

        /// <summary>
        /// Stays null until a tab selection change assigns the active list's selection.
        /// </summary>
        [NotNull] public static readonly DependencyProperty SelectedPackagesProperty = DependencyProperty.Register(nameof(SelectedPackages), typeof(SelectedLibraryPackagesCollection), typeof(LibraryPage), new FrameworkPropertyMetadata(null));
        public SelectedLibraryPackagesCollection SelectedPackages { get { return (SelectedLibraryPackagesCollection)GetValue(SelectedPackagesProperty); } set { SetValue(SelectedPackagesProperty, value); } }

        /// <summary>
        /// The key stays private, so only this class can set the flag; the public static property
        /// exposes just the DependencyProperty for bindings.
        /// </summary>
        [NotNull] private static readonly DependencyPropertyKey _showAutoDownloadsLinkProperty = DependencyProperty.RegisterReadOnly(nameof(ShowAutoDownloadsLink), typeof(bool), typeof(LibraryPage), new FrameworkPropertyMetadata(false));
        public bool ShowAutoDownloadsLink { get { return this.GetValue<bool>(ShowAutoDownloadsLinkProperty); } private set { SetValue(_showAutoDownloadsLinkProperty, value); } }
        public static DependencyProperty ShowAutoDownloadsLinkProperty { get { return _showAutoDownloadsLinkProperty.DependencyProperty; } }

        /// <summary>
        /// The change callback forwards every value change to the instance event
        /// ShowUpdatesLinkChanged.
        /// </summary>
        [NotNull] private static readonly DependencyPropertyKey _showUpdatesLinkProperty = DependencyProperty.RegisterReadOnly(nameof(ShowUpdatesLink), typeof(bool), typeof(LibraryPage), new FrameworkPropertyMetadata(false, OnShowUpdatesLinkChanged));
        public bool ShowUpdatesLink { get { return this.GetValue<bool>(ShowUpdatesLinkProperty); } private set { SetValue(_showUpdatesLinkProperty, value); } }
        public static DependencyProperty ShowUpdatesLinkProperty { get { return _showUpdatesLinkProperty.DependencyProperty; } }
        public event DependencyPropertyChangedEventHandler ShowUpdatesLinkChanged;

        /// <summary>
        /// Printing is turned off and the page offers no print sources, but invalidation is still
        /// passed on to the packages list.
        /// </summary>
        bool IPrintSourceProviderBase.CanPrint => false;
        IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources => PrintableControl.EmptyPrintSources;
        void IPrintSourceProviderBase.InvalidatePrintSource() => ((IPrintSourceProviderBase)List)?.InvalidatePrintSource();

        /// <summary>
        /// Only the packages list is offered as a child report provider; the updates list is not.
        /// </summary>
        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders => new[] { List };

        public void GotoPackagesTab() => Tabs.SelectedItem = PackagesTab;
        public void GotoUpdatesTab() => Tabs.SelectedItem = UpdatesTab;

        private void LibraryTabControl_OnSelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            // Both links are hidden only while the updates tab (index 1) is selected. For example,
            // index 0 gives true and index 1 gives false.
            ShowUpdatesLink = e.NewSelectedIndex != 1;
            ShowAutoDownloadsLink = e.NewSelectedIndex != 1;
            // Any index other than 0 takes the updates list's selection.
            if (e.NewSelectedIndex == 0)
                SelectedPackages = List.SelectedPackages;
            else
                SelectedPackages = UpdatesList.SelectedPackages;
        }

        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            // The handlers are static, so they can run when no library page is current; each one
            // navigates first so that a page exists to receive the tab request.
            PackageLibraryViewModel.Current.Commands.OnGotoPackageLibraryPage.Published += OnGotoPackageLibraryPageOnPublished;
            PackageLibraryViewModel.Current.Commands.OnGotoPackageLibraryUpdatesPage.Published += OnGotoPackageLibraryUpdatesPagePublished;
            PackageLibraryViewModel.Current.Commands.OnGotoPackageLibraryPageAndSelectPackage.Published += OnGotoPackageLibraryPageAndSelectPackageOnPublished;
        }

        private static void OnGotoPackageLibraryPageAndSelectPackageOnPublished(LibraryPackageViewModel package)
        {
            // Navigation runs before publishing, so a page created by GotoNode can still receive
            // the request after it loads.
            App.MainWindow.GotoNode(PackageLibraryViewModel.Current.Node);
            OnGotoTabPublish(0, package);
        }

        private static void OnGotoPackageLibraryPageOnPublished()
        {
            App.MainWindow.GotoNode(PackageLibraryViewModel.Current.Node);
            OnGotoTabPublish(0, null);
        }

        private static void OnGotoPackageLibraryUpdatesPagePublished()
        {
            App.MainWindow.GotoNode(PackageLibraryViewModel.Current.Node);
            OnGotoTabPublish(1, null);
        }

        [NotNull] private static readonly NotifyPublisher<int, LibraryPackageViewModel> _onGotoTabPublisher = new NotifyPublisher<int, LibraryPackageViewModel>();
        [NotNull]
        public static INotifySubscriber<int, LibraryPackageViewModel> OnGotoTab => _onGotoTabPublisher;
        /// <summary>
        /// Applies a tab request: it selects the tab and, only for tab 0, selects the package in
        /// the packages list; for tab 1 the package is ignored.
        /// </summary>
        private void OnGotoTab_Published(int index, LibraryPackageViewModel package)
        {
            if (IsLoaded)
            {
                Tabs.SelectedIndex = index;
                if (index == 0)
                {
                    List.SelectPackage(package);
                }
            }
            else
            {
                // The local handler removes itself before replaying the request, so it runs once
                // per deferred call.
                Loaded += onLoaded;
            }

            void onLoaded(object sender, RoutedEventArgs args)
            {
                Loaded -= onLoaded;
                OnGotoTab_Published(index, package);
            }
        }

        private static void OnGotoTabPublish(int index, LibraryPackageViewModel package) => _onGotoTabPublisher.Publish(index, package);

        private static void OnShowUpdatesLinkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as LibraryPage)?.ShowUpdatesLinkChanged?.Invoke(d, e);
        }

        /// <summary>
        /// Tallies the imported items into three counts and starts each import that is allowed,
        /// showing an import failure as a warning without counting it.
        /// </summary>
        internal static void ShowImportedLibraryPackages(IList<object> imported)
        {
            // totalVersions starts as the number of distinct version ids. For example, two equal
            // ids plus one version whose package isn't found gives 1 + 1 = 2.
            int totalVersions = imported.OfType<LibraryPackageVersionId>().Distinct().Count(), basicVersions = 0, technicianVersions = 0;
            foreach (var version in imported.OfType<LibraryPackageVersion>())
            {
                // A version counts toward the total when its package or its version view model
                // can't be found.
                LibraryPackageViewModel package = LibraryPackageViewModel.Get(version.LibraryPackageId);
                if (package == null)
                {
                    totalVersions++;
                    continue;
                }
                LibraryPackageVersionViewModel versionViewModel = package.Versions.FirstOrDefault(item => item.Id == version.Id);
                if (versionViewModel == null)
                {
                    totalVersions++;
                    continue;
                }
                if (versionViewModel.CanImport)
                {
                    try
                    {
                        PackageLibraryViewModel.StartImport(versionViewModel);
                    }
                    catch (Exception ex)
                    {
                        Prompt.Warning(ex);
                    }
                }
                else if (versionViewModel.Package != null && versionViewModel.Package.Level > SubscriptionViewModel.Current.ActualLevel)
                {
                    // Over-level versions are counted by the package's level; levels other than
                    // Basic and Technician add to no count.
                    switch (package.Level)
                    {
                        case SubscriptionLevel.Basic:
                            basicVersions++;
                            break;
                        case SubscriptionLevel.Technician:
                            technicianVersions++;
                            break;
                    }
                }
                else if (!ReferenceEquals(package.LatestVersion, versionViewModel))
                {
                    // Reached for a version that can't be imported, isn't over-level and isn't the
                    // package's latest; it counts toward technician only when the subscription is
                    // below Technician.
                    if (SubscriptionViewModel.Current.ActualLevel < SubscriptionLevel.Technician)
                        technicianVersions++;
                }
            }

            // The result window opens only when at least one count is positive, for example totals
            // of 0, 0 and 1.
            if (totalVersions + basicVersions + technicianVersions > 0)
            {
                PackageImportResultWindow.Open(totalVersions, basicVersions, technicianVersions);
            }
        }
    }
}

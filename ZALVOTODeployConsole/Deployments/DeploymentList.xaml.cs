/*
 * Shows deployments in a grid and runs the commands that act on the selected ones: abort, delete,
 * redeploy, redeploy to failed computers, and open status. The grid has two data modes. With no
 * PagingController it shows the Deployments collection view. Once a PagingController is set,
 * ConfigureServerMode converts the known columns to field-name columns and installs a
 * PagedAsyncSource driven by the controller's commands. The controller then calls back into this
 * control to refresh, reset filters and report fetched pages, and selection is saved by Id before
 * a refresh and restored after the page arrives. Selection changes rebuild the print source after
 * a short debounce, and app reloads save and restore selection by Id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using QuabeNix.Authentication;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Converters;
using QuabeNix.DevEx;
using QuabeNix.Diagnostics;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy.Packages;
using QuabeNix.ZALVOTODeploy.Reports;
using QuabeNix.Reports;
using QuabeNix.RBAC;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Data.Native;
using DevExpress.Xpf.Grid;
using static QuabeNix.Assertion;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    internal sealed partial class DeploymentList : PrintableControl
    {
        [NotNull]
        public static readonly DependencyProperty ShowPackageLinksProperty = DependencyProperty.Register("ShowPackageLinks", typeof(bool), typeof(DeploymentList), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Changing this moves the item property-changed subscription from the old collection view
        /// to the new one (see HandleDeploymentsChanged).
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty DeploymentsProperty =
            DependencyProperty.Register(nameof(Deployments), typeof(INotifyCollectionView<DeploymentViewModel>), typeof(DeploymentList),
                new FrameworkPropertyMetadata(null, OnDeploymentsChanged));
        [NotNull]
        public static readonly DependencyProperty LinkToPackageProperty =
            DependencyProperty.Register(nameof(LinkToPackage), typeof(bool), typeof(DeploymentList), new FrameworkPropertyMetadata(true));
        /// <summary>
        /// Each change rebuilds the visibility bindings on every loaded package-name text block,
        /// because those bindings hold the Package value that was current when they were made.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty PackageProperty =
            DependencyProperty.Register(nameof(Package), typeof(PackageViewModel), typeof(DeploymentList),
                new FrameworkPropertyMetadata(null, PackageChanged));
        [NotNull]
        public static readonly DependencyProperty AllowColumnFilteringProperty =
            DependencyProperty.Register(nameof(AllowColumnFiltering), typeof(bool), typeof(DeploymentList), new FrameworkPropertyMetadata(true));
        [NotNull]
        public static readonly DependencyProperty ShowSearchBoxProperty =
            DependencyProperty.Register(nameof(ShowSearchBox), typeof(bool), typeof(DeploymentList), new FrameworkPropertyMetadata(true));
        [NotNull]
        public static readonly DependencyProperty HeaderContentProperty =
            DependencyProperty.Register(nameof(HeaderContent), typeof(object), typeof(DeploymentList), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// Setting or clearing this switches the grid between in-memory and server-paged mode
        /// through ConfigureServerMode.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty PagingControllerProperty =
            DependencyProperty.Register(nameof(PagingController), typeof(DeploymentHistoryPagingViewModel), typeof(DeploymentList),
                new FrameworkPropertyMetadata(null, OnPagingControllerChanged));

        /// <summary>
        /// Reflection handle to the non-public "helper" field of VirtualSourceBase, read by
        /// ReleaseOtherServerPages. It is null if no such field exists, and page release is then
        /// skipped.
        /// </summary>
        private static readonly System.Reflection.FieldInfo ServerSourceHelperField =
            typeof(VirtualSourceBase).GetField("helper", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        /// <summary>
        /// Finds the non-public nested helper type and its "pageCache" field. The null-conditional
        /// makes the whole value null when the nested type is not found.
        /// </summary>
        private static readonly System.Reflection.FieldInfo ServerSourcePageCacheField =
            typeof(PagedAsyncSource).GetNestedType("PagedAsyncSourceHelper", System.Reflection.BindingFlags.NonPublic)
                ?.GetField("pageCache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        /// <summary>
        /// Binding paths, after any "RowData.Row." prefix is stripped, whose columns become
        /// sortable field-name columns in server mode. Columns whose path is not listed here are
        /// left exactly as they were.
        /// </summary>
        private static readonly HashSet<string> ServerFieldColumns = new HashSet<string>
        {
            nameof(DeploymentViewModel.Id),
            nameof(DeploymentViewModel.Status),
            nameof(DeploymentViewModel.Created),
            nameof(DeploymentViewModel.Modified),
            nameof(DeploymentViewModel.Started),
            nameof(DeploymentViewModel.Finished),
            nameof(DeploymentViewModel.PackageName),
            nameof(DeploymentViewModel.DeployConsole),
            "ComputerCounts.Count",
            "ComputerCounts.Failed",
            "ComputerCounts.Successful",
            "ComputerCounts.PrioritizedDisplay",
            nameof(DeploymentViewModel.ElapsedTimeFormatted),
            nameof(DeploymentViewModel.FolderPath),
            nameof(DeploymentViewModel.DeployConsoleUserDisplay)
        };

        /// <summary>
        /// Subset of the server field columns that get a checked-list "any of" filter popup in
        /// server mode.
        /// </summary>
        private static readonly HashSet<string> ServerFilterColumns = new HashSet<string>
        {
            nameof(DeploymentViewModel.Status),
            nameof(DeploymentViewModel.PackageName),
            nameof(DeploymentViewModel.DeployConsole),
            "ComputerCounts.Count",
            "ComputerCounts.Failed",
            "ComputerCounts.Successful",
            "ComputerCounts.PrioritizedDisplay",
            nameof(DeploymentViewModel.FolderPath),
            nameof(DeploymentViewModel.DeployConsoleUserDisplay)
        };

        /// <summary>
        /// Created gets a custom range popup instead. Id, Modified, Started, Finished and
        /// ElapsedTimeFormatted appear in neither filter set, so in server mode they can be sorted
        /// but have filtering turned off.
        /// </summary>
        private static readonly HashSet<string> ServerCustomDateFilterColumns = new HashSet<string>
        {
            nameof(DeploymentViewModel.Created)
        };

        /// <summary>
        /// The grid's selection is kept in this collection; its Changed event schedules a
        /// print-source rebuild, and the command handlers read it.
        /// </summary>
        [NotNull]
        public SelectedDeploymentsCollection SelectedDeployments { get; } = new SelectedDeploymentsCollection();

        public DeploymentList()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because DeploymentsGrid and FilterBox only exist
            // once the XAML has been loaded.
            FixupBindings();

            // The timer fires once, 0.1 s after the most recent StartUpdatePrintSource call. A
            // burst of selection changes therefore rebuilds the print source a single time.
            _delayedUpdatePrintSource.TickOnce = true;
            _delayedUpdatePrintSource.Interval = TimeSpan.FromSeconds(0.1);
            _delayedUpdatePrintSource.Tick.Published += (sender, e) => UpdatePrintSource();
            // Builds an initial print source so PrintSources is filled before any selection is
            // made.
            StartUpdatePrintSource();

            SelectedDeployments.Changed.Subscribe((sender, args) => StartUpdatePrintSource());
        }

        protected override BindingFlags BindingOptions => PrintableControl.BindingFlags.ApplyTemplate | PrintableControl.BindingFlags.EvaluateText;

        /// <summary>
        /// Printing is offered only while at least one deployment is selected.
        /// </summary>
        public override bool CanPrint => SelectedDeployments.IsNotEmpty();

        public INotifyCollectionView<DeploymentViewModel> Deployments
        {
            get => (INotifyCollectionView<DeploymentViewModel>)GetValue(DeploymentsProperty);
            set => SetValue(DeploymentsProperty, value);
        }

        public bool LinkToPackage
        {
            [UsedImplicitly] get => GetValue(LinkToPackageProperty).Reflect().AsBool();
            set => SetValue(LinkToPackageProperty, value);
        }

        /// <summary>
        /// Wraps the XAML element and asserts it is not null.
        /// </summary>
        [NotNull]
        internal TableGridView List => NotNull(DeploymentsList);

        public PackageViewModel Package
        {
            get => (PackageViewModel)GetValue(PackageProperty);
            set => SetValue(PackageProperty, value);
        }

        /// <summary>
        /// InvalidatePrintSource forwards invalidation to whichever of these children provide print
        /// sources.
        /// </summary>
        protected override IEnumerable<DependencyObject> PrintableChildren => new DependencyObject[] { List, ComputerList };

        public override IEnumerable<IPrintSource> PrintSources
        {
            get
            {
                // Uses the same lock as UpdatePrintSource and InvalidatePrintSource, which clear
                // and refill this collection.
                lock (_printSourceLock)
                {
                    return _printSource;
                }
            }
        }

        public bool ShowPackageLinks
        {
            get => this.GetValue<bool>(ShowPackageLinksProperty);
            set => SetValue(ShowPackageLinksProperty, value);
        }

        public bool AllowColumnFiltering
        {
            get => this.GetValue<bool>(AllowColumnFilteringProperty);
            set => SetValue(AllowColumnFilteringProperty, value);
        }

        public bool ShowSearchBox
        {
            get => this.GetValue<bool>(ShowSearchBoxProperty);
            set => SetValue(ShowSearchBoxProperty, value);
        }

        [CanBeNull]
        public object HeaderContent
        {
            get => GetValue(HeaderContentProperty);
            set => SetValue(HeaderContentProperty, value);
        }

        [CanBeNull]
        public DeploymentHistoryPagingViewModel PagingController
        {
            get => this.GetValue<DeploymentHistoryPagingViewModel>(PagingControllerProperty);
            set => SetValue(PagingControllerProperty, value);
        }

        private static void OnPagingControllerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DeploymentList)?.ConfigureServerMode();
        }

        // When PagingController is set, the grid's ItemsSource becomes a
        // PagedAsyncSource fed by the controller's commands. When
        // PagingController is null the in-memory path is preserved unchanged.
        private void ConfigureServerMode()
        {
            var controller = PagingController;
            // The callback can fire before the XAML grid exists. UserControl_Loaded calls this
            // method again, so the setup is completed at load time.
            if (DeploymentsGrid == null)
            {
                return;
            }
            // The property callback and Loaded can both arrive for the same controller; the second
            // call does nothing.
            if (ReferenceEquals(_configuredController, controller))
            {
                return;
            }

            // Detaches the previous controller's callbacks so it can no longer refresh or reset
            // this grid.
            if (_configuredController != null)
            {
                _configuredController.RequestSourceRefresh = null;
                _configuredController.RequestLiveRefresh = null;
                _configuredController.RequestResetColumnFiltersAndSort = null;
                _configuredController.ServerPageFetched = null;
            }

            if (_serverSource != null)
            {
                // The grid is unhooked from the source before the source is disposed.
                DeploymentsGrid.ItemsSource = null;
                _serverSource.Dispose();
                _serverSource = null;
            }

            _configuredController?.Release();

            _configuredController = controller;
            // A null controller stops here after teardown, so no server source stays attached.
            if (controller == null)
            {
                return;
            }

            foreach (var column in DeploymentsGrid.Columns)
            {
                // Example: a column bound to "RowData.Row.Status" yields the path "Status". A
                // column without a plain Binding yields null and is skipped.
                string path = (column.Binding as System.Windows.Data.Binding)?.Path?.Path;
                if (!string.IsNullOrEmpty(path) && path.StartsWith("RowData.Row.", StringComparison.Ordinal))
                {
                    path = path.Substring("RowData.Row.".Length);
                }

                if (string.IsNullOrEmpty(path) || !ServerFieldColumns.Contains(path))
                {
                    continue;
                }

                // The binding is replaced by FieldName, so sorting and filtering work on a field
                // name the paged source can pass to the controller's commands.
                column.Binding = null;
                column.FieldName = path;
                column.AllowSorting = DevExpress.Utils.DefaultBoolean.True;

                if (ServerFilterColumns.Contains(path))
                {
                    column.AllowColumnFiltering = DevExpress.Utils.DefaultBoolean.True;
                    column.FilterPopupMode = DevExpress.Xpf.Grid.FilterPopupMode.CheckedList;
                    column.AllowedAnyOfFilters = DevExpress.Xpf.Grid.AllowedAnyOfFilters.AnyOf;
                }
                else if (ServerCustomDateFilterColumns.Contains(path))
                {
                    column.AllowColumnFiltering = DevExpress.Utils.DefaultBoolean.True;
                    column.FilterPopupMode = DevExpress.Xpf.Grid.FilterPopupMode.Custom;
                    column.CustomColumnFilterPopupTemplate = (DataTemplate)FindResource("CreatedRangeFilterPopupTemplate");
                }
                else
                {
                    column.AllowColumnFiltering = DevExpress.Utils.DefaultBoolean.False;
                }
            }

            // All data for the grid now comes from the controller's fetch, summary and
            // unique-value commands. ArbitraryWithTotalPageCount lets the pager jump to any page
            // and show the total page count.
            var source = new PagedAsyncSource
            {
                ElementType = typeof(DeploymentViewModel),
                PageNavigationMode = PageNavigationMode.ArbitraryWithTotalPageCount,
                FetchPageCommand = controller.FetchPageCommand,
                GetTotalSummariesCommand = controller.GetTotalSummariesCommand,
                GetUniqueValuesCommand = controller.GetUniqueValuesCommand
            };

            // Filter criteria built in the grid are translated by this converter before they reach
            // the source.
            DeploymentsGrid.CriteriaConverter = new DeploymentHistoryFilterConverter();

            _serverSource = source;
            DeploymentsGrid.ItemsSource = source;
            // Server mode pages in 200-row pages and hides the grid's filter panel.
            List.AllowPaging = true;
            List.PageSize = 200;
            List.SuppressFilterPanel = true;

            DeploymentsGrid.ShowLoadingPanel = false;
            // From here on the controller drives refreshes through these delegates;
            // ConfigureServerMode nulls them again when this controller is replaced.
            controller.RequestSourceRefresh = RefreshServerSourcePreservingSelection;
            controller.ServerPageFetched = OnServerPageFetched;
            // Refreshing while on any page except 0 just re-asks for the count.
            controller.RequestLiveRefresh = LiveRefreshServer;
            // Clears any filter and forces a single Id-descending sort. It returns true only if
            // something changed. Example: with no filter and only Id descending already set it
            // returns false; with a Status ascending sort it replaces the sort and returns true.
            controller.RequestResetColumnFiltersAndSort = () =>
            {
                var changed = false;
                if (DeploymentsGrid.FilterCriteria != null)
                {
                    DeploymentsGrid.FilterCriteria = null;
                    changed = true;
                }
                var sortInfo = DeploymentsGrid.SortInfo;
                if (sortInfo.Count != 1
                    || sortInfo[0].FieldName != nameof(DeploymentViewModel.Id)
                    || sortInfo[0].SortOrder != ListSortDirection.Descending)
                {
                    sortInfo.Clear();
                    sortInfo.Add(new GridSortInfo
                    {
                        FieldName = nameof(DeploymentViewModel.Id),
                        SortOrder = ListSortDirection.Descending
                    });
                    changed = true;
                }
                return changed;
            };
        }

        private void LiveRefreshServer()
        {
            var controller = PagingController;
            if (controller == null)
            {
                return;
            }
            // Off the first page only the total count is refreshed, so the rows on screen are not
            // refetched. On page 0 the whole source is refreshed with selection preserved.
            if (controller.PageIndex != 0)
            {
                controller.RefreshCountOnly();
            }
            else
            {
                RefreshServerSourcePreservingSelection();
            }
        }

        // Snapshot the focused + selected DeploymentViewModels by Id before
        // the refresh, and let OnServerPageFetched re-establish selection
        // once the new page actually lands.
        private void RefreshServerSourcePreservingSelection()
        {
            // Only rows that are DeploymentViewModels give a focus Id; otherwise null is stored.
            _pendingRestoreFocusId = (List.Grid.CurrentItem as DeploymentViewModel)?.Id;
            _pendingRestoreSelectedIds = SelectedDeployments
                .Where(item => item != null)
                .Select(item => item.Id)
                .ToList();
            // The flag is set only when there is something to restore, so a refresh with no
            // selection leaves the next fetch alone.
            _restoreSelectionPending = _pendingRestoreFocusId != null || _pendingRestoreSelectedIds.Count > 0;
            // Completes asynchronously; the controller later calls OnServerPageFetched, which
            // applies the snapshot.
            List.RefreshDataSourceAsync();
        }

        private void OnServerPageFetched()
        {
            // Runs before page release so the restore reads the page that has just arrived.
            RestoreSelectionAfterServerFetch();

            // Drop cached pages other than the current one once the new fetch lands.
            var source = _serverSource;
            // The source captured above is compared with the current one when the callback runs.
            // If ConfigureServerMode has swapped or disposed it in the meantime, nothing is
            // released.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                if (source != null && ReferenceEquals(source, _serverSource))
                {
                    ReleaseOtherServerPages(source);
                }
            }), DispatcherPriority.Background);
        }

        // Snapshot of focus + selection queued by RefreshServerSourcePreservingSelection,
        // applied once by the next OnServerPageFetched completion.
        private DeploymentId _pendingRestoreFocusId;
        /// <summary>
        /// Ids of the selected rows at snapshot time; RestoreSelectionAfterServerFetch treats null
        /// as empty.
        /// </summary>
        private List<DeploymentId> _pendingRestoreSelectedIds;
        /// <summary>
        /// Cleared before the restore runs, so each snapshot is applied at most once.
        /// </summary>
        private bool _restoreSelectionPending;

        private static void ReleaseOtherServerPages(PagedAsyncSource source)
        {
            // Reaches the page cache through the reflected fields above. If either lookup yields
            // null, nothing is removed.
            var helper = ServerSourceHelperField?.GetValue(source);
            if (helper == null)
            {
                return;
            }

            var pageCache = ServerSourcePageCacheField?.GetValue(helper) as PageCache;
            if (pageCache == null)
            {
                return;
            }

            int currentPage = source.PageIndex;
            // Walks from the highest cached index down to 0 and removes every cached page except
            // the current one and pages still loading. Example: current page 2, cached 0–3, page 3
            // loading → pages 1 and 0 are removed.
            for (int pageIndex = pageCache.MaxPageIndex; pageIndex >= 0; pageIndex--)
            {
                if (pageIndex == currentPage)
                {
                    continue;
                }
                if (!pageCache.ContainsPage(pageIndex))
                {
                    continue;
                }
                if (pageCache.IsPageLoading(pageIndex))
                {
                    continue;
                }
                pageCache.RemovePage(pageIndex);
            }
        }

        private void RestoreSelectionAfterServerFetch()
        {
            if (!_restoreSelectionPending)
            {
                return;
            }
            _restoreSelectionPending = false;

            var focusId = _pendingRestoreFocusId;
            // A missing list is treated as empty.
            var selectedIds = _pendingRestoreSelectedIds ?? new List<DeploymentId>();
            var controller = PagingController;
            // Also returns when the controller has been cleared since the snapshot was taken.
            if (controller == null || (focusId == null && selectedIds.Count == 0))
            {
                return;
            }

            // Deferred to Background priority so the grid has taken in the new page before rows
            // are selected.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                // The current page's items are indexed by Id; if an Id appears twice, the last
                // item wins.
                var byId = new Dictionary<DeploymentId, DeploymentViewModel>();
                foreach (var item in controller.CurrentServerPageItems)
                {
                    if (item != null)
                    {
                        byId[item.Id] = item;
                    }
                }

                // Only Ids present on the fetched page can be restored. Example: selected 5, 7 and
                // 9 with a page holding 5 and 9 → 5 and 9 are reselected and 7 is dropped. The
                // focus target is null when its row is absent.
                var selectedTargets = selectedIds.Where(byId.ContainsKey).Select(id => byId[id]).ToList();
                var focusTarget = focusId != null && byId.TryGetValue(focusId, out var focusFound) ? focusFound : null;

                // Skip applying when the grid already holds the desired state.
                var currentSelected = SelectedDeployments.Where(item => item != null).ToList();
                // Compares counts plus an Except check, so an order change alone is not treated as
                // a difference.
                bool sameSelection = currentSelected.Count == selectedTargets.Count
                    && !currentSelected.Except(selectedTargets).Any();
                var currentFocused = List.Grid.CurrentItem as DeploymentViewModel;
                if (sameSelection && ReferenceEquals(currentFocused, focusTarget))
                {
                    return;
                }

                // Clears the selection, selects each target, then sets focus last.
                List.Grid.UnselectAll();
                foreach (var row in selectedTargets)
                {
                    List.SelectRowObject(row);
                }
                if (focusTarget != null)
                {
                    List.Grid.CurrentItem = focusTarget;
                }
            }), DispatcherPriority.Background);
        }

        private void AbortCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            // The command stays disabled until the control is loaded.
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                // Needs at least one running deployment in the selection. Every selected item must
                // also have no RBAC manager, or one whose HasPermissionToModify is not false; the
                // ?. chain makes a null manager count as allowed.
                e.CanExecute = (IsLoaded && SelectedDeployments.Any(item => item != null && item.Model.IsRunning)) &&
                               SelectedDeployments.All(item => item == null || item.RBACManager?.HasPermissionToModify != false);
            }
            catch (Exception ex)
            {
                // Any failure while evaluating is logged at debug level and leaves the command
                // disabled.
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void AbortCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Prompt.ShowWaitPointer();

            try
            {
                // Only running deployments are aborted; a selection with none running makes the
                // loop below do nothing.
                var selected = SelectedDeployments.Where(item => item.IsRunning).ToArray();
                // The RBAC check uses the first running deployment's manager but passes the count
                // of the whole selection. When it reports blocked, nothing is aborted.
                if (selected.FirstOrDefault()?.RBACManager?.AbortDeploymentsBlocked(SelectedDeployments.Count) == true)
                {
                    return;
                }
                foreach (var deployment in selected)
                {
                    deployment.Abort();
                    // Each abort is logged on that deployment's RBAC manager.
                    deployment.RBACManager.LogDeploymentAborted();
                }
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        /// <summary>
        /// Runs on the app's Loading event. Deployment view models have been replaced by then, so
        /// saved Ids are matched against the new instances in AllDeployments.
        /// </summary>
        private void App_Refreshed()
        {
            if (_lastFocusedRow != null)
            {
                // Focus is restored only if its Id still exists after the reload.
                var rowToFocus = DeploymentViewModel.AllDeployments.FirstOrDefault(item => item != null && item.Id == _lastFocusedRow);
                if (rowToFocus != null)
                {
                    List.Grid.CurrentItem = rowToFocus;
                }
            }

            // We reapply selection so the rows are still selected on the newly reloaded
            // deployment models.
            List.Grid.UnselectAll();
            if (_lastSelectedRows != null)
            {
                foreach (var deploymentId in _lastSelectedRows)
                {
                    // Ids no longer present are skipped silently.
                    var deploymentViewModel = DeploymentViewModel.AllDeployments.FirstOrDefault(item => item != null && item.Id == deploymentId);
                    if (deploymentViewModel != null)
                    {
                        List.SelectRowObject(deploymentViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the app's Unloading event and saves Ids rather than objects, since the objects
        /// will not survive the reload. NotNull asserts that each selected item is present.
        /// </summary>
        private void App_Refreshing()
        {
            _lastSelectedRows = SelectedDeployments
                .Select(item => NotNull(item).Id)
                .ToList();
            _lastFocusedRow = ((DeploymentViewModel)List.Grid.CurrentItem)?.Id;
        }

        private void DeleteCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                var selected = SelectedDeployments.ToList();
                // Enabled only when something is selected and every selected deployment reports
                // CanDelete; the event is then marked handled.
                e.CanExecute = IsLoaded && selected.IsNotEmpty() && selected.All(item => item.CanDelete);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void DeleteCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            // Builds (package Id, computer name) pairs from the retry queue and starts the lookup
            // of deployment Ids still needed there. It starts before the confirmation prompt, so
            // it runs while the prompt is open.
            var retryQueuePackages = RetryQueuePackageViewModel.AllPackages.Select(item => new Tuple<PackageId, string>(item.PackageId, item.RetryQueueComputerViewModel.Name)).AsList();
            var getLastDeploymentTask = RetryQueueComputerClient.Current.GetLastDeploymentId(retryQueuePackages);

            // One deployment gets the single-item prompt; several get the multi-item prompt with
            // the count filled in. No is the default answer.
            if (Prompt.YesNo(SelectedDeployments.Count() == 1 ? DeployAppStrings.Prompt_Delete_Single_Deployment : DeployAppStrings.Prompt_Delete_Multiple_Deployments.FormatWith(SelectedDeployments.Count()), MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                Prompt.ShowWaitPointer();
                // Gated on the first selected deployment's RBAC manager with the full selection
                // count; when blocked, nothing is deleted.
                if (SelectedDeployments.FirstOrDefault()?.RBACManager?.DeleteDeploymentsBlocked(SelectedDeployments.Count) == true)
                {
                    return;
                }

                var selected = SelectedDeployments.ToList();
                var deletedCount = 0;
                var notDeleteCount = 0;
                // Grid selection is detached while deleting and reattached in the finally block,
                // even if an exception escapes.
                List.Grid.SelectedObjects = null;

                try
                {
                    // Blocks until the retry-queue lookup finishes. Deployments whose Id is in the
                    // result are not deleted and are counted in notDeleteCount.
                    var requiredDeploymentIds = getLastDeploymentTask.Result;
                    var safeToDelete = selected.Where(item => !requiredDeploymentIds.Contains(item.Id)).ToList();
                    notDeleteCount = selected.Count(item => !safeToDelete.Contains(item));
                    // Deletable deployments that have not finished need a second confirmation: Yes
                    // aborts them before deletion, No removes them from the delete list.
                    var unfinishedDeployments = safeToDelete.Where(item => !item.IsFinished).ToList();
                    var packageNames = unfinishedDeployments.Select(dep => dep.ActualPackage is null ? string.Empty : dep.ActualPackage.Name).ToList();

                    if (packageNames.IsNotEmpty())
                    {
                        // The header names the first package, with the plural wording when there
                        // are several. Every package name is then appended on its own tab-indented
                        // line, with an empty string used when a deployment has no package.
                        var message = DeployAppStrings.Prompt_Abort_Single_Deployment.FormatWith(packageNames.First());
                        if (packageNames.Count > 1)
                        {
                            message = DeployAppStrings.Prompt_Abort_Multiple_Deployments.FormatWith(packageNames.First());
                        }

                        message = $"{message}\r\n\t{unfinishedDeployments.Select(item => item.ActualPackage?.Name ?? "").JoinWith(",\r\n\t")}";

                        if (Prompt.YesNo(message, MessageBoxResult.No) == MessageBoxResult.Yes)
                        {
                            foreach (var deployment in unfinishedDeployments)
                            {
                                deployment.Abort();
                                deployment.RBACManager.LogDeploymentAborted();
                            }
                        }
                        else
                        {
                            foreach (var dep in unfinishedDeployments)
                            {
                                safeToDelete.RemoveWhere(item => item.Id == dep.Id);
                            }
                        }
                    }

                    // Blocks on the delete task. If anything was deleted, only items no longer
                    // found in AllDeployments are logged as deleted; if the count is 0, every item
                    // in the list is logged.
                    deletedCount = DeploymentViewModel.Delete(safeToDelete.Select(item => item.Id)).Result;
                    if (deletedCount > 0)
                    {
                        foreach (var deleted in safeToDelete)
                        {
                            if (!(DeploymentViewModel.AllDeployments.Contains(deleted)))
                            {
                                deleted.RBACManager.LogDeploymentDeleted();
                            }
                        }
                    }
                    else
                    {
                        safeToDelete.ForEach(item =>
                        {
                            item.RBACManager.LogDeploymentDeleted();
                        });
                    }
                }
                finally
                {
                    List.Grid.SelectedObjects = SelectedDeployments;
                }

                var warningMessage = string.Empty;
                if (deletedCount > 0)
                {
                    warningMessage = DeployAppStrings.Warning_Single_Deployment_Couldnt_Be_Deleted.Plural(DeployAppStrings.Warning_Multiple_Deployments_Couldnt_Be_Deleted, deletedCount);
                }

                // The retry-queue warning follows any earlier message after a blank line. Example:
                // notDeleteCount 3 uses the multiple-deployment text formatted with 3.
                if (notDeleteCount > 0)
                {
                    if (warningMessage.IsNotEmpty())
                    {
                        warningMessage = warningMessage + Environment.NewLine + Environment.NewLine;
                    }

                    var notDeleteMessage = DeployAppStrings.Warning_Single_Deployment_Not_Deleted_Retry_Queue;
                    if (notDeleteCount > 1)
                    {
                        notDeleteMessage = DeployAppStrings.Warning_Multiple_Deployments_Not_Deleted_Retry_Queue.FormatWith(notDeleteCount);
                    }

                    warningMessage += notDeleteMessage;
                }

                if (warningMessage.IsNotEmpty())
                {
                    Prompt.Notify(warningMessage);
                }
            }

            // The command is marked handled even when the user answers No.
            e.Handled = true;
        }

        private void DeploymentsList_CustomColumnSort(object sender, [NotNull] CustomColumnSortEventArgs e)
        {
            var deployment1 = e.Row1 as DeploymentViewModel;
            var deployment2 = e.Row2 as DeploymentViewModel;

            if (deployment1 == null || deployment2 == null)
            {
                return;
            }

            // Only the elapsed-time column is sorted here, by comparing ElapsedTime values. Other
            // columns, or rows that are not deployments, fall back to the grid's default sort
            // because Handled stays false.
            if (e.Column == ElapsedTimeColumn)
            {
                e.Result = deployment1.ElapsedTime > deployment2.ElapsedTime ? 1 : deployment1.ElapsedTime < deployment2.ElapsedTime ? -1 : 0;
                e.Handled = true;
            }
        }

        private void FixupBindings()
        {
            // Connects the grid to the search box.
            DeploymentsGrid.FilterBox = FilterBox;
        }

        protected override void InvalidatePrintSource()
        {
            lock (_printSourceLock)
            {
                // Disposes and drops the current sources under the lock, tells printable children
                // to invalidate theirs, and then schedules a debounced rebuild.
                _printSource.ForEach(ps => ps.Dispose());
                _printSource.Clear();
            }

            PrintableChildren.OfType<IPrintSourceProviderBase>().ForEach(item => item.InvalidatePrintSource());
            StartUpdatePrintSource();
        }

        private void OpenDeploymentStatus_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                // Enabled whenever anything is selected, although Executed opens the grid's
                // focused row rather than the selection.
                e.CanExecute = SelectedDeployments.Any();
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void OpenDeploymentStatus_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();
                DeploymentStatusWindow.Open(DeploymentsGrid.GetFocusedRow() as DeploymentViewModel);
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        private static void OnDeploymentsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DeploymentList)?.HandleDeploymentsChanged(d, e);
        }

        private void HandleDeploymentsChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldCollectionView = e.OldValue as INotifyCollectionView<DeploymentViewModel>;
            // Items in the old view stop reporting to DeploymentPropertyChanged before the new
            // view's items are subscribed.
            oldCollectionView?.UnbindPropertyChangedTo<DeploymentViewModel>(DeploymentPropertyChanged);
            var collectionView = e.NewValue as INotifyCollectionView<DeploymentViewModel>;
            collectionView?.BindPropertyChanged<DeploymentViewModel>(DeploymentPropertyChanged);
        }

        private void DeploymentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only StatusText changes trigger re-sorting; any other property change is ignored
            // here.
            if (e.HasProperty(DeploymentViewModel.StatusTextProperty.Name))
            {
                List.QueueReapplySort();
            }
        }

        private static void PackageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Every existing binding is cleared and rebuilt because the EqualsConverter in
            // PackageNameTextBind holds the Package value captured when the binding was made.
            var dl = (DeploymentList)d;

            dl._packageNameTextBlocks.ForEach(item =>
                BindingOperations.ClearBinding(item, VisibilityManager.IsVisibleProperty));
            dl._packageNameTextBlocks.ForEach(dl.PackageNameTextBind);
        }

        /// <summary>
        /// Debounce timer for UpdatePrintSource, configured in the constructor.
        /// </summary>
        private readonly SafeDispatcherTimer _delayedUpdatePrintSource = new SafeDispatcherTimer();
        /// <summary>
        /// Text blocks currently loaded; added in PackageNameText_Loaded and removed in
        /// PackageNameText_Unloaded so PackageChanged can rebind them.
        /// </summary>
        private readonly List<TextBlock> _packageNameTextBlocks = new List<TextBlock>();
        /// <summary>
        /// Guarded by _printSourceLock; holds at most the one source built by UpdatePrintSource.
        /// </summary>
        private readonly Collection<DeploymentReportSourceViewModel> _printSource = new Collection<DeploymentReportSourceViewModel>();
        private readonly object _printSourceLock = new object();
        /// <summary>
        /// Controller whose callbacks currently point at this control; ConfigureServerMode compares
        /// against it to detect a real change.
        /// </summary>
        private DeploymentHistoryPagingViewModel _configuredController;
        private PagedAsyncSource _serverSource;
        /// <summary>
        /// Focus and selection Ids saved by App_Refreshing and applied by App_Refreshed.
        /// </summary>
        private DeploymentId _lastFocusedRow;
        private List<DeploymentId> _lastSelectedRows;

        private void PackageNameText_Loaded(object sender, RoutedEventArgs e)
        {
            var block = (TextBlock)sender;
            PackageNameTextBind(block);
            _packageNameTextBlocks.Add(block);
        }

        private void PackageNameText_Unloaded(object sender, RoutedEventArgs e)
        {
            _packageNameTextBlocks.Remove((TextBlock)sender);
        }

        private void PackageNameTextBind(TextBlock block)
        {
            // The block is visible when either input is true. One input is this control's Package
            // through NullToBooleanConverter. The other is the block's own data-context Package,
            // compared with the Package value as it is right now.
            var binding = new MultiBinding { Converter = StandardConverters.AnyTrueBooleanConverter };
            binding.Bindings.Add(new System.Windows.Data.Binding(nameof(Package)) { Converter = StandardConverters.NullToBooleanConverter, Source = this });
            binding.Bindings.Add(new System.Windows.Data.Binding(nameof(Package)) { Converter = new EqualsConverter(Package) });
            block.SetBinding(VisibilityManager.IsVisibleProperty, binding);
        }

        private void RedeployCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                // With a collection parameter, the packages of the listed computers' deployments
                // are checked: at least one must exist and every one must allow deploying.
                if (e.Parameter is IEnumerable computers)
                {
                    var packages = computers.OfType<DeploymentComputerViewModel>()
                        .Select(item => item.Deployment)
                        .ToArray()
                        .Select(item => item.Package)
                        .Where((PackageViewModel item) => item != null)
                        .ToList();

                    e.CanExecute = packages.IsNotEmpty() && packages.All(item => item.CanDeploy);
                }
                else if (e.Parameter == null)
                {
                    var selected = SelectedDeployments.ToList();
                    if (selected.Count == 1)
                    {
                        var package = selected.First().ActualPackage;
                        if (package != null)
                        {
                            e.CanExecute = package.CanDeploy;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void RedeployCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();

                try
                {
                    // The first selected deployment is the template for the new deployment.
                    var selected = SelectedDeployments.FirstOrDefault();
                    if (selected != null)
                    {
                        DeploymentViewModel deployment;
                        if (e.Parameter != null)
                        {
                            // The parameter is expected to be the selected-computers collection;
                            // otherwise every computer of the deployment is loaded from the
                            // client.
                            var computers = ((SelectedDeploymentComputersCollection)e.Parameter).ToList();
                            deployment = new DeploymentViewModel(selected, computers);
                        }
                        else
                        {
                            var computers = DeploymentComputerClient.Current.OpenAllForDeployment(selected.Id);
                            deployment = new DeploymentViewModel(selected, computers);
                        }

                        // SelectDeployments is passed as the window's callback.
                        DeploymentWindow.Open(deployment, true, false, SelectDeployments);
                    }
                }
                catch (Exception ex)
                {
                    Prompt.Warning(ex);
                }
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        private void RedeployToFailedCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                // Counts only failed deployments the user may modify that have a package; all of
                // those packages must allow deploying.
                var packages = SelectedDeployments
                    .Where(item => item != null && item.IsFailed && item.RBACManager.HasPermissionToModify)
                    .Select(item => item.ActualPackage)
                    .Where((PackageViewModel item) => item != null)
                    .ToList();

                e.CanExecute = packages.IsNotEmpty() && packages.All(item => item.CanDeploy);
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void RedeployToFailedCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();
                // Failed deployments from the grid's selection are grouped by package, and groups
                // without a package are dropped.
                var deploymentAndPackageCombos = DeploymentsGrid.SelectedItems.OfType<DeploymentViewModel>().Where(item => item.IsFailed).GroupBy(item => item.ActualPackage)
                    .Where(item => item.Key != null).ToList();
                foreach (var deploymentAndPackage in deploymentAndPackageCombos)
                {
                    var computers = new List<string>();

                    // Gathers the names of the failed computers from every deployment in the
                    // group.
                    foreach (var deployment in deploymentAndPackage)
                    {
                        computers.AddRange(
                            DeploymentComputerClient.Current.OpenAllForDeployment(deployment?.Id)
                            .Where(item => item.IsFailed)
                            .Select(item => item.Name)
                        );
                    }


                    // A single package group opens the deployment window for review. Several
                    // groups are saved straight away. Example: two failed deployments of package A
                    // and one of B give two groups, so both are saved with no window.
                    if (deploymentAndPackageCombos.Count == 1)
                    {
                        var dep = deploymentAndPackage.First();
                        bool singleDeployment = deploymentAndPackage.Count() == 1;
                        // One deployment is copied directly. Several build a new deployment from
                        // the package using the first deployment's credentials, and the
                        // inventory-user flag is set only if every deployment in the group uses
                        // it.
                        var deploy = singleDeployment ? new DeploymentViewModel(dep, computers) : new DeploymentViewModel(deploymentAndPackage.Key, computers, dep.CredentialsId);
                        if (!singleDeployment)
                        {
                            if (deploymentAndPackage.All(item => item.UseZALVOTOInventoryUser))
                            {
                                deploy.UseZALVOTOInventoryUser = true;
                            }
                        }
                        DeploymentWindow.Open(deploy, true, false, SelectDeployments);
                    }
                    else
                    {
                        var newDeployment = new DeploymentViewModel(deploymentAndPackage.Key, computers, null);
                        // The RBAC check is passed the number of groups; when it reports blocked,
                        // the method returns, skipping this and any remaining groups.
                        if (newDeployment.RBACManager.SaveDeploymentsBlocked(deploymentAndPackageCombos.Count))
                        {
                            return;
                        }
                        newDeployment.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        public void SelectDeployment(DeploymentId id)
        {
            // An Id not present in Deployments, or a null view, does nothing.
            var deployment = this.Deployments?.FirstOrDefault(item => item.Id == id);
            if (deployment != null)
            {
                SelectDeployment(deployment);
            }
        }

        public void SelectDeployment(DeploymentViewModel deployment)
        {
            SelectDeployments(new List<DeploymentViewModel>() { deployment });
        }

        public void SelectDeployments(IEnumerable<DeploymentId> ids)
        {
            if (Deployments == null)
            {
                // No deployments pulled yet, ignore this.
                return;
            }

            // Materialized once so the Contains test does not re-enumerate the input for every
            // deployment.
            ids = ids.AsList();
            var toBeSelected = this.Deployments.Where(item => ids.Contains(item.Id));
            SelectDeployments(toBeSelected);
        }

        private void SelectDeployments(IEnumerable<DeploymentViewModel> deployments)
        {
            List.SelectRows(deployments);
        }

        private void SelectNewestDeployment()
        {
            if (DeploymentsGrid.ItemsSource != null)
            {
                var deployments = DeploymentsGrid.ItemsSource.OfType<DeploymentViewModel>();
                // Take(1) means an empty source selects nothing instead of failing.
                var newest = deployments.OrderByDescending(item => NotNull(item).Created).Take(1);
                SelectDeployments(newest);
            }
        }

        public void ShowDeployment(DeploymentViewModel deployment)
        {
            if (Deployments == null)
            {
                // No deployments pulled yet, ignore this.
                return;
            }

            // The sort is reapplied first, so the row is selected at its current sorted position.
            List.ReapplySort();
            if (!Deployments.Contains(deployment))
            {
                // When the given instance is not in the view, the instance with the same Id is
                // used instead; it may be null if none exists.
                deployment = Deployments.FirstOrDefault(item => item.Id == deployment.Id);
            }

            SelectDeployments(new List<DeploymentViewModel>() { deployment });
        }

        private void StartUpdatePrintSource()
        {
            // Stop then Start restarts the 0.1 s countdown, so only the last of rapid calls leads
            // to a rebuild.
            _delayedUpdatePrintSource.Stop();
            _delayedUpdatePrintSource.Start();
        }

        private void UpdatePrintSource()
        {
            lock (_printSourceLock)
            {
                _printSource.ForEach(ps => ps.Dispose());
                _printSource.Clear();

                // Replaces the old source with one for the current selection; the report itself is
                // built later by the factory delegate.
                _printSource.Add(new DeploymentReportSourceViewModel(
                    this,
                    new DeploymentReportSource(() => new DeploymentsXtraReport(SelectedDeployments), SelectedDeployments.Select(item => item.Model))));
                // Refreshes command state so print commands pick up the changed CanPrint.
                ViewModelThreads.UpdateCommands();
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                return;
            }

            // When the control is hidden, lookups still running in both computer lists are
            // cancelled.
            ComputerList.CancelComputerLookup();
            MultipleSelectedComputerList.CancelComputerLookup();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // App reload handlers are subscribed only on the first load; Unloaded unsubscribes
            // them.
            if (IsAlreadyLoaded == false)
            {
                AppViewModel.Current.Unloading.Subscribe(App_Refreshing);
                AppViewModel.Current.Loading.Subscribe(App_Refreshed);
            }

            List.ReapplySort();
            // Completes server-mode setup that was skipped if PagingController was set before the
            // grid existed.
            ConfigureServerMode();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            AppViewModel.Current.Unloading.Unsubscribe(App_Refreshing);
            AppViewModel.Current.Loading.Unsubscribe(App_Refreshed);
        }
    }
}

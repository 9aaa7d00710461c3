using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using QuabeNix.Controls;
using QuabeNix.License;
using QuabeNix.MainTree;
using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.ZALVOTODeploy.Packages;

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// The console's window: the tree of packages, folders, target lists and system items, and the page of the
    /// selected node, the control whose [PageControl] names the node's view-model.
    /// </summary>
    internal sealed partial class MainWindow
    {
        [NotNull]
        private static readonly Dictionary<Type, Type> PageTypes = typeof(MainWindow).Assembly.GetTypes()
            .SelectMany(type => type.GetCustomAttributes<PageControlAttribute>().Select(attribute => new { attribute.ViewModelType, type }))
            .ToDictionary(item => item.ViewModelType, item => item.type);

        public MainWindow()
        {
            // A reload (AppViewModel.Load) keeps the tree's place: saved before the tree lets go of its nodes
            // (MainWindowTree.BeforeRefresh, subscribed as InitializeComponent makes the tree), selected again after.
            AppViewModel.Current.Unloading.Subscribe(App_Refreshing);
            InitializeComponent();
            AppViewModel.Current.Loading.Subscribe(App_Refreshed);
            FillOptionsMenu();
            Library.LibraryPackageViewModel.CommandHandlers.OnDownloadAsStandardPackages.Published += parameter => Library.LibraryPage.ShowImportedLibraryPackages(GetLibraryVersions(parameter).Select(version => (object)version.Model).ToList());
        }

        [CanBeNull]
        public FrameworkElement CurrentPage => Tree.CurrentPage;

        public void GotoNode([CanBeNull] MainTreeNode node)
        {
            Tree.SelectedItem = node;
        }

        /// <summary>
        /// Selects the node that a menu item names, such as the Package Library's (PackageLibraryMenuItem).
        /// </summary>
        private void GoToPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GotoNode(e.Parameter as MainTreeNode);
        }

        /// <summary>
        /// Brings the window to the front, restored if it was minimized.
        /// </summary>
        public void FullyActivate()
        {
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }

            Show();
            Activate();
        }

        /// <summary>
        /// Opens the deployment window on the package selected in the tree, or on none to choose them there.
        /// </summary>
        private void StartDeployment_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var package = (Tree.SelectedItem as PackageViewModelNode)?.ViewModel;
            DeploymentWindow.Open(package == null ? new List<DeploymentViewModel>() : new List<DeploymentViewModel> { new DeploymentViewModel(package, null, null) }, false);
        }

        private void PrioritizeDeployment_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ProductLicenseViewModel.Current.IsEnterpriseMode && GetSelectedDeployments(e.OriginalSource).Any(item => item.Status == DeploymentStatus.Queued);
        }

        /// <summary>
        /// Puts the selected queued deployments ahead of the others (Enterprise).
        /// </summary>
        private void PrioritizeDeployment_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeploymentComputerClient.Current.Prioritize(new HashSet<DeploymentId>(GetSelectedDeployments(e.OriginalSource).Where(item => item.Status == DeploymentStatus.Queued).Select(item => item.Id)));
        }

        private void ResumeFailedStep_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ProductLicenseViewModel.Current.IsNotFreeMode && GetSelectedDeployments(e.OriginalSource).Count(item => item.IsFinished && item.IsFailed && item.ActualPackage != null) == 1;
        }

        /// <summary>
        /// Opens the deployment window on a new deployment to the failed computers of the selected deployment, each
        /// starting at the step it failed at (Pro).
        /// </summary>
        private void ResumeFailedStep_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var deployment = GetSelectedDeployments(e.OriginalSource).Single(item => item.IsFinished && item.IsFailed && item.ActualPackage != null);
            var failed = DeploymentComputerClient.Current.OpenAllForDeployment(deployment.Id).Where(item => item.IsFailed).ToList();
            var resume = new DeploymentViewModel(deployment, failed);
            foreach (var target in resume.Targets.OfType<TargetPackageComputerViewModel>())
            {
                var step = failed.First(item => item.Name.EqualsIgnoreCase(target.Name)).Steps.LastOrDefault(item => !item.Error.IsEmpty);
                target.SetPackage(deployment.PackageId, step == null ? null : PackageDefinition.GetStepId(deployment.Model.PackageDefinitionId, step.Number), null);
                target.Model.StartStepNumber = target.StartStep == null ? null : step.Number;
            }

            DeploymentWindow.Open(resume, true);
        }

        // Targets: target lists.

        private void NewTargetList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Targets.TargetListWindow.Open(new TargetListViewModel(null));
        }

        private void OpenTargetList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Tree.SelectedItem is TargetListViewModelNode;
        }

        /// <summary>
        /// Opens the target list selected in the tree (a double-click or Enter on its node).
        /// </summary>
        private void OpenTargetList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Targets.TargetListWindow.Open(((TargetListViewModelNode)Tree.SelectedItem).ViewModel);
        }

        // Print: the page's print sources, else those of its lists.

        [NotNull]
        private static IEnumerable<IPrintSource> GetPrintSources([CanBeNull] IPrintSourceProviderBase provider)
        {
            if (provider?.CanPrint == true && provider.PrintSources.Any())
            {
                return provider.PrintSources;
            }

            return (provider as IReportSourceProvider)?.ChildProviders.SelectMany(GetPrintSources) ?? Enumerable.Empty<IPrintSource>();
        }

        private void Print_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = GetPrintSources(CurrentPage as IPrintSourceProviderBase).Any();
        }

        /// <summary>
        /// Prints the reports of the selected page's print sources, built from what is selected there.
        /// </summary>
        private void Print_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                GetPrintSources(CurrentPage as IPrintSourceProviderBase).ToList().ForEach(source => source.Print(null));
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        // Schedules: new, attach, detach, start, and enable.

        private void ProSchedule_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ProductLicenseViewModel.Current.IsProMode;
        }

        private void NewSchedule_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ScheduleViewModel.CommandHandlers.OnOpenForEditPublish(new ScheduleViewModel.OpenScheduleEventArgs(ScheduleViewModel.NewSchedule()));
        }

        private void AttachSchedule_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ProductLicenseViewModel.Current.IsProMode && Tree.SelectedItem is PackageViewModelNode;
        }

        /// <summary>
        /// Attaches the package selected in the tree to the schedules that the user chooses (Pro).
        /// </summary>
        private void AttachSchedule_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ScheduleViewModel.PromptAttachSchedules(new[] { ((PackageViewModelNode)Tree.SelectedItem).ViewModel });
        }

        private void SelectedSchedule_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = GetSelectedSchedules(e.OriginalSource).Count() == 1;
        }

        /// <summary>
        /// Attaches the packages that the user chooses to the selected schedule.
        /// </summary>
        private void AttachPackages_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var schedule = GetSelectedSchedules(e.OriginalSource).Single();
            var args = new PromptForPackageDetailsEventArgs(Help.HelpTopics.Deploy_Once_SelectPackageWindow);
            args.InitialSelectionLocal.AddItems(schedule.Packages.Select(item => item.Id));
            if (PackageDetailsViewModel.CommandHandlers.PromptForPackages(args))
            {
                schedule.AttachPackages(args.Selection.OfType<PackageDetailsPackageViewModel>().Select(item => item.Package));
            }
        }

        private void DetachSchedule_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Tree.SelectedItem is PackageViewModelNode && GetSelectedSchedules(e.OriginalSource).Any();
        }

        /// <summary>
        /// Detaches the selected schedules from the package selected in the tree, or deletes them, as the user chooses.
        /// </summary>
        private void DetachSchedule_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ScheduleViewModel.PromptDetachSchedules(((PackageViewModelNode)Tree.SelectedItem).ViewModel, GetSelectedSchedules(e.OriginalSource).ToList());
        }

        private void StartSchedule_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ProductLicenseViewModel.Current.IsProMode && GetSelectedSchedules(e.OriginalSource).Count() == 1;
        }

        /// <summary>
        /// Queues the selected schedule's deployment now (Pro).
        /// </summary>
        private void StartSchedule_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GetSelectedSchedules(e.OriginalSource).Single().StartNow();
        }

        /// <summary>
        /// Opens the selected schedule at its triggers.
        /// </summary>
        private void AddSchedule_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GetSelectedSchedules(e.OriginalSource).Single().Commands.AddSchedule.Execute();
        }

        /// <summary>
        /// Enables the selected schedule, or disables it when it is enabled.
        /// </summary>
        private void EnableItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var schedule = GetSelectedSchedules(e.OriginalSource).Single();
            schedule.SetEnabled(!schedule.IsEnabled);
        }

        /// <summary>
        /// The schedules selected in the schedule list that holds the command's source, else in the page's list.
        /// </summary>
        [NotNull]
        private IEnumerable<ScheduleViewModel> GetSelectedSchedules([CanBeNull] object source)
        {
            for (var element = source as DependencyObject; element != null; element = VisualTreeHelper.GetParent(element))
            {
                if (element is Schedules.ScheduleList list)
                {
                    return list.SelectedSchedules;
                }
            }

            return FindDescendant<Schedules.ScheduleList>(CurrentPage)?.SelectedSchedules ?? Enumerable.Empty<ScheduleViewModel>();
        }

        [CanBeNull]
        private static T FindDescendant<T>([CanBeNull] DependencyObject element)
            where T : DependencyObject
        {
            if (element == null || element is T)
            {
                return element as T;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var found = FindDescendant<T>(VisualTreeHelper.GetChild(element, i));
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// The deployments selected in the deployment list that holds the command's source.
        /// </summary>
        [NotNull]
        private static IEnumerable<DeploymentViewModel> GetSelectedDeployments([CanBeNull] object source)
        {
            for (var element = source as DependencyObject; element != null; element = VisualTreeHelper.GetParent(element))
            {
                if (element is DeploymentList list)
                {
                    return list.SelectedDeployments;
                }
            }

            return Enumerable.Empty<DeploymentViewModel>();
        }

        private void Tree_SelectionChanged(object sender, EventArgs e)
        {
            var viewModel = Tree.SelectedItem?.Content;
            if (viewModel != null && CurrentPage?.DataContext == viewModel)
            {
                return;
            }

            FrameworkElement page = null;
            if (viewModel != null && PageTypes.TryGetValue(viewModel.GetType(), out var pageType))
            {
                page = (FrameworkElement)Activator.CreateInstance(pageType, true);
                page.DataContext = viewModel;
            }

            PageArea.Content = page;
            Tree.CurrentPage = page;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            using (var settings = this.Settings())
            {
                Tree.LoadSettings(settings);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e) => App_Refreshing();

        private void App_Refreshing()
        {
            using (var settings = this.Settings())
            {
                Tree.SaveSettings(settings);
            }
        }

        private void App_Refreshed()
        {
            using (var settings = this.Settings())
            {
                Tree.LoadSettings(settings, refreshing: true);
            }
        }

        #region Packages and folders

        private void NewPackageOrFolder_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = QuabeNix.RBAC.RBACManager.Current.HasPermissionToModify;
            e.Handled = true;
        }

        /// <summary>
        /// Writes a new package in the selected folder (or the selected package's), selects it and opens its editor.
        /// </summary>
        private void NewPackage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            try
            {
                var package = AppViewModel.Current.NewPackage(Tree.CurrentFolder);
                GotoNode(package.Node);
                PackageWindow.Open(package);
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        /// <summary>
        /// Writes a new folder in the selected folder (or the selected package's) and selects it.
        /// </summary>
        private void NewFolder_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            try
            {
                GotoNode(AppViewModel.Current.NewFolder(Tree.CurrentFolder).Node);
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        private void Import_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = QuabeNix.RBAC.RBACManager.Current.HasPermissionToModify && e.Parameter is string[];
            e.Handled = true;
        }

        /// <summary>
        /// Imports the package files dropped or pasted on the tree into the selected folder (or the selected package's)
        /// and selects the last package.
        /// </summary>
        private void Import_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            try
            {
                GotoNode(AppViewModel.Current.ImportPackages((string[])e.Parameter, Tree.CurrentFolder).LastOrDefault()?.Node);
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        #endregion

        // Preferences: the Options menu, one item of each OptionMenuItem class, by group and sort order.

        private void FillOptionsMenu()
        {
            var items = typeof(QuabeNix.Resources.OptionsMenu.OptionMenuItem).GetProgramSubclasses()
                .Where(type => !type.IsAbstract)
                .Select(type => (QuabeNix.Resources.OptionsMenu.OptionMenuItem)Activator.CreateInstance(type, true))
                .OrderBy(item => item.Group)
                .ThenBy(item => item.SortOrder);
            QuabeNix.Resources.OptionsMenu.OptionsGroupIds? group = null;
            foreach (var item in items)
            {
                if (group != null && group != item.Group)
                {
                    OptionsMenu.Items.Add(new System.Windows.Controls.Separator());
                }

                group = item.Group;
                OptionsMenu.Items.Add(item);
            }
        }

        #region Package library

        [CanBeNull]
        private PackageViewModel GetCommandPackage([CanBeNull] object parameter) => parameter as PackageViewModel ?? Tree.SelectedItem?.Content as PackageViewModel;

        private void OpenPackage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = GetCommandPackage(e.Parameter) != null;
            e.Handled = true;
        }

        /// <summary>
        /// Opens the package in the package window.
        /// </summary>
        private void OpenPackage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            PackageWindow.Open(Assert.NotNull(GetCommandPackage(e.Parameter)));
        }

        private void Redownload_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = QuabeNix.RBAC.RBACManager.Current.HasPermissionToModify && Library.PackageLibraryViewModel.CanRedownload(GetCommandPackage(e.Parameter));
            e.Handled = true;
        }

        /// <summary>
        /// Approving an auto-download package (ApproveAutoDownloadMenuItem) takes the library's latest version as Redownload does.
        /// </summary>
        private void DownloadInstall_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Redownload_CanExecute(sender, e);
            e.CanExecute = e.CanExecute && GetCommandPackage(e.Parameter)?.IsAutoDownload == true;
        }

        private void MigratePackagesToConnect_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Integration.ConnectClient.Current.ServerUri != null && PackageViewModel.AllPackages.Any();
            e.Handled = true;
        }

        /// <summary>
        /// Sends every package to ZALVOTO Connect (ConnectClient, the server of the Connect.Server setting).
        /// </summary>
        private void MigratePackagesToConnect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            try
            {
                Prompt.Notify(DeployAppStrings.Connect_Migrated_Format.FormatWith(Integration.ConnectClient.Current.MigratePackages(PackageViewModel.AllPackages)));
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        /// <summary>
        /// Replaces the package downloaded from the library with the library's latest version.
        /// </summary>
        private void Redownload_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            try
            {
                GotoNode(Library.PackageLibraryViewModel.Current.Redownload(Assert.NotNull(GetCommandPackage(e.Parameter))).Node);
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        private void DownloadLibraryPackage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = QuabeNix.RBAC.RBACManager.Current.HasPermissionToModify && GetLibraryVersions(e.Parameter).Any();
            e.Handled = true;
        }

        /// <summary>
        /// Downloads the checked library packages' latest versions (or the versions given) into the console's packages
        /// through the library page, which reports the versions above the subscription level in
        /// PackageImportResultWindow instead of downloading them.
        /// </summary>
        private void DownloadLibraryPackage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            Library.LibraryPage.ShowImportedLibraryPackages(GetLibraryVersions(e.Parameter).Select(version => (object)version.Model).ToList());
        }

        [NotNull]
        private static IEnumerable<Library.LibraryPackageVersionViewModel> GetLibraryVersions([CanBeNull] object parameter)
        {
            switch (parameter)
            {
                case Library.LibraryPackageVersionViewModel version:
                    return new[] { version };
                case Library.LibraryPackageViewModel package when package.LatestVersion != null:
                    return new[] { package.LatestVersion };
                case IEnumerable<Library.LibraryPackageViewModel> packages:
                    return packages.Where(package => package.LatestVersion != null).Select(package => package.LatestVersion).ToList();
                default:
                    return Enumerable.Empty<Library.LibraryPackageVersionViewModel>();
            }
        }

        #endregion

        #region Notifications

        private void OpenNotifications_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Reports.EditNotificationsWindow.Open();
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        #endregion

        /// <summary>
        /// Opens the roles window, whose saved roles decide what users may change.
        /// </summary>
        private void ShowRBAC_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RBAC.DeployRBACWindow.Open();
        }
    }
}

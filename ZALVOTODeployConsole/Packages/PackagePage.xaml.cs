/*
 * Code-behind for a WPF page that displays one package view model, taken from its DataContext. The
 * page stores the package in a read-only dependency property and also copies it into a field, so
 * the Package getter can use the field when ViewModelThreads.CanInvokeDirectly is false. Report
 * print sources are built on demand under a lock, and they are thrown away whenever the package
 * changes. A license warning is recomputed from the definition's FirstInstall value. Static
 * handlers for view-model events move the main window to the matching package page and select a
 * tab there. The export command writes the package definition to an .xml file.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.DevEx;
using QuabeNix.Dialogs;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.Preferences;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.ZALVOTODeploy.Library;
using QuabeNix.ZALVOTODeploy.Reports;
using DevExpress.Xpf.Core;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    [PageControl(typeof(PackageViewModel))]
    internal sealed partial class PackagePage : AAUserControl, IReportSourceProvider
    {
        /// <summary>
        /// OnExportFile tests the dialog's SelectedFileType against this instance by reference, so
        /// this same object must be the one added to the save dialog.
        /// </summary>
        private static readonly DialogFileType _packageDefinitionFileType =
            new DialogFileType(DeployAppStrings.File_Browse_Type_Package_Definition, new[] { ".xml" });

        /// <summary>
        /// Holds at most one cached print source, created on the first PrintSources read;
        /// InvalidatePrintSource disposes it and empties the collection.
        /// </summary>
        private readonly Collection<PackageReportSourceViewModel> _printSource =
            new Collection<PackageReportSourceViewModel>();

        /// <summary>
        /// Keeps lazy creation in PrintSources and the dispose-and-clear in InvalidatePrintSource
        /// from interleaving on _printSource.
        /// </summary>
        private readonly object _printSourceLock = new object();

        /// <summary>
        /// Copy of the Package dependency property, set by OnPackageChanged, which the Package
        /// getter returns when the property can't be read directly.
        /// </summary>
        private PackageViewModel _packageViewModel;

        /// <summary>
        /// The read-only key means only this class can set Package; each change runs
        /// OnPackageChanged.
        /// </summary>
        [NotNull]
        private static readonly DependencyPropertyKey _packageProperty =
            DependencyProperty.RegisterReadOnly
                (nameof(Package), typeof(PackageViewModel), typeof(PackagePage),
                 new FrameworkPropertyMetadata(null, OnPackageChanged));

        /// <summary>
        /// Each change runs OnLicenseTextChanged, which raises the public LicenseTextChanged event.
        /// </summary>
        [NotNull]
        private static readonly DependencyPropertyKey _licenseTextProperty =
            DependencyProperty.RegisterReadOnly
                (nameof(LicenseText), typeof(string), typeof(PackagePage), new FrameworkPropertyMetadata(null, OnLicenseTextChanged));

        public PackagePage()
            => this.InitializeComponent();

        /// <summary>
        /// Null whenever the main window's current page is not a PackagePage, so every caller
        /// null-checks the result.
        /// </summary>
        public static PackagePage CurrentMainWindowPage
            => App.MainWindow.CurrentPage as PackagePage;

        public string LicenseText
        {
            get => (string)this.GetValue(LicenseTextProperty);
            private set => this.SetValue(_licenseTextProperty, value);
        }

        public static DependencyProperty LicenseTextProperty => _licenseTextProperty.DependencyProperty;

        public PackageViewModel Package
        {
            // Both sources hold the same value after OnPackageChanged, because that callback
            // writes the field from the property's new value.
            get => ViewModelThreads.CanInvokeDirectly
                ? (PackageViewModel)this.GetValue(PackageProperty)
                : _packageViewModel;
            private set => this.SetValue(_packageProperty, value);
        }

        public static DependencyProperty PackageProperty => _packageProperty.DependencyProperty;

        #region IPrintSourceProviderBase Members

        /// <summary>
        /// CreatePrintSource dereferences Package.Model, so printing is offered only while a
        /// package is set.
        /// </summary>
        bool IPrintSourceProviderBase.CanPrint => this.Package != null;

        System.Collections.Generic.IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
        {
            get
            {
                lock (_printSourceLock)
                {
                    // The first read builds one source; later reads return the same live
                    // collection until it is invalidated.
                    if (_printSource.IsEmpty())
                    {
                        _printSource.Add(this.CreatePrintSource());
                    }
                    return _printSource;
                }
            }
        }

        void IPrintSourceProviderBase.InvalidatePrintSource()
            => this.InvalidatePrintSource();

        #endregion

        System.Collections.Generic.IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
        {
            get
            {
                var providers = new System.Collections.Generic.List<IReportSourceProvider>();
                // Child providers depend on the selected tab: up to two non-null lists for
                // Deployments, one list each for Schedules and Retry, and none for any other tab.
                if (this.Tabs.SelectedItem == this.DeploymentsTab)
                {
                    if (this.DeploymentsList != null)
                    {
                        providers.Add(this.DeploymentsList);
                    }
                    if (this.PackageFinishedList != null)
                    {
                        providers.Add(this.PackageFinishedList);
                    }
                }
                else
                {
                    if (this.Tabs.SelectedItem == this.SchedulesTab)
                    {
                        providers.Add(SchedulesList);
                    }
                    else
                    {
                        if (this.Tabs.SelectedItem == this.RetryTab)
                        {
                            providers.Add(RetryQueueList);
                        }
                    }
                }
                return providers;
            }
        }

        private PackageReportSourceViewModel CreatePrintSource()
        {
            // The lambda reads this.Package only when the report is created, so the report covers
            // the package current at that moment, as a one-item data set.
            var source = new PackageReportSource(() => new PackagesXtraReport(new PackagesReportDataSet(new[] { this.Package })), this.Package.Model);
            return new PackageReportSourceViewModel(this, source);
        }

        private void DefinitionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a FirstInstall change alters the license text, so all other definition changes
            // are ignored.
            if (e.HasProperty(PackageDefinitionViewModel.FirstInstallProperty))
            {
                this.UpdateLicenseText();
            }
        }

        private void PackagePage_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The as-cast gives null for a non-package context; setting Package runs
            // OnPackageChanged, which updates the field and drops the cached print sources.
            this.Package = e.NewValue as PackageViewModel;
            if (this.Package != null)
            {
                // Both handlers keep the license text in step: one reacts to FirstInstall changes,
                // the other to a reset of the whole package.
                this.Package.Definition.PropertyChanged.Subscribe(this.DefinitionPropertyChanged);
                this.Package.PropertyChanged.Subscribe(this.PackagePropertyChanged);
                this.UpdateLicenseText();
            }
        }

        /// <summary>
        /// RejectChanges (the package window's closing) reads the definition again: the note follows the new one.
        /// </summary>
        private void PackagePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // An empty property name signals that every property changed, and Definition may now
            // be a different object, so the handler is attached to the current definition and the
            // text is recomputed.
            if (e.PropertyName.IsEmpty())
            {
                this.Package.Definition.PropertyChanged.Subscribe(this.DefinitionPropertyChanged);
                this.UpdateLicenseText();
            }
        }

        private void Export_OnCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Marking the event handled stops the query from routing on to other handlers.
            e.CanExecute = this.IsLoaded && this.IsVisible && this.IsEnabled;
            e.Handled = true;
        }

        #region Wait Pointer

        private void Export_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Prompt.ShowWaitPointer();
            try
            {
                using (UISettings settings = this.Settings())
                {
                    var save = new SaveDialog(settings, DeployAppStrings.Dialog_Title_Export);
                    save.FileTypes.Add(_packageDefinitionFileType);
                    // The package name is offered as the default file name; an empty result skips
                    // the export.
                    string fileName = save.SelectFile(this.Package.Name, "");
                    if (fileName.IsNotEmpty())
                    {
                        Prompt.ShowWaitPointer();
                        this.OnExportFile(save.SelectedFileType, fileName);
                    }
                }
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // Failures are shown as a warning instead of being rethrown; e.Handled then stays
                // false.
                Prompt.Warning(ex);
            }
        }

        #endregion

        #region Goto Methods

        public void GotoDeploymentsTab()
            => this.Tabs.SelectedItem = this.DeploymentsTab;

        private static void GoToPage(PackageViewModel package)
        {
            // Navigation happens only when no PackagePage is showing or it shows another package,
            // compared by reference.
            PackagePage currentPage = CurrentMainWindowPage;
            if ((currentPage == null) || !ReferenceEquals(currentPage.DataContext, package))
            {
                App.MainWindow.GotoNode(package.Node);
            }
        }

        public void GotoRetryQueueTab()
            => this.Tabs.SelectedItem = this.RetryTab;

        public void GotoSchedule(ScheduleViewModel schedule)
        {
            this.SchedulesTab.IsSelected = true;
            // The schedules tab is selected before the schedule so the selection lands on the
            // visible list.
            this.SchedulesList.SelectedSchedule = schedule;
        }

        public void GotoSchedules(System.Collections.Generic.IEnumerable<ScheduleViewModel> schedules)
        {
            this.SchedulesTab.IsSelected = true;
            // The sequence is materialized into an array, so it is enumerated only once.
            this.SchedulesList.List.GotoSchedules(schedules.ToArray());
        }

        public void GotoSchedulesTab()
            => this.Tabs.SelectedItem = this.SchedulesTab;

        private void GotoSettings_Click(object sender, RoutedEventArgs e)
        {
            PreferencesWindow.Open<PackageLibrarySettingsViewModel>();
        }

        public void ShowDeployment(DeploymentViewModel deployment)
        {
            this.DeploymentsTab.IsSelected = true;
            this.PackageActiveTab.IsSelected = true;
            this.DeploymentsList?.ShowDeployment(deployment);
        }

        #endregion

        /// <summary>Invalidate the PrintSource for all Child Tab Controls.</summary>
        private void InvalidatePrintSource()
        {
            lock (_printSourceLock)
            {
                // Each cached source is disposed before the collection is cleared, so the next
                // PrintSources read builds a fresh one.
                _printSource.ForEach(ps => ps.Dispose());
                _printSource.Clear();
            }
            // The child lists are invalidated outside the lock; any that are null are skipped.
            new IPrintSourceProviderBase[] { this.DeploymentsList, this.PackageFinishedList, this.RetryQueueList, this.SchedulesList }.Where(item => item != null).ForEach(item => item.InvalidatePrintSource());
        }

        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            // These handlers are static and act on whichever PackagePage is current, not on a
            // particular instance.
            PackageViewModel.OnDuplicateSchedulesFinished.Published += OnDuplicateSchedulesFinished_Published;

            DeploymentViewModel.CommandHandlers.OnGotoPage.Published += OnGotoPage_Published;
            DeploymentViewModel.CommandHandlers.OnGotoSchedulePage.Published += OnGotoSchedulePage_Published;
        }

        /// <summary>
        /// Does nothing when the current page is not a PackagePage.
        /// </summary>
        private static void OnDuplicateSchedulesFinished_Published(System.Collections.Generic.IEnumerable<ScheduleViewModel> schedules)
            => CurrentMainWindowPage?.GotoSchedules(schedules);

        private static void OnGotoPage_Published(DeploymentViewModel deployment)
        {
            // A deployment with no package cannot be navigated to, so it is ignored.
            PackageViewModel package = deployment.Package;
            if (package == null)
            {
                return;
            }
            GoToPage(package);
            // The current page is read again after GoToPage, and the tabs change only if that page
            // now shows this deployment's package.
            PackagePage page = CurrentMainWindowPage;
            if ((page != null) && ReferenceEquals(page.DataContext, package))
            {
                page.Tabs.SelectedItem = page.DeploymentsTab;
                page.PackageActiveTab.IsSelected = true;
                page.DeploymentsList?.ShowDeployment(deployment);
            }
        }

        private static void OnGotoSchedulePage_Published(DeploymentViewModel deployment)
        {
            // Runs the deployment navigation first, so the right package page is open, and then
            // switches to the schedules tab for the deployment's schedule.
            OnGotoPage_Published(deployment);
            PackagePage page = CurrentMainWindowPage;
            if (page != null && ReferenceEquals(page.DataContext, deployment.Package))
            {
                page.Tabs.SelectedItem = page.SchedulesTab;
                page.SchedulesList.ShowSchedule(deployment.Schedule);
            }
        }

        private void OnExportFile(DialogFileType fileType, string fileName)
        {
            try
            {
                // Only the package definition type is handled; any other selected type writes
                // nothing.
                if (fileType == _packageDefinitionFileType)
                {
                    Prompt.ShowWaitPointer();
                    var export = new ZALVOTODeploy.ViewModel.Diagnose.ExportNestedPackagesViewModel { Package = this.Package };
                    // When nested packages need a choice, the dialog's view model replaces the
                    // default one; closing the dialog without confirming returns without writing a
                    // file.
                    if (export.IsPromptNeeded)
                    {
                        var dialog = new Preferences.ExportNestedPackagesDialog { Owner = Window.GetWindow(this) };
                        dialog.ViewModel.Package = this.Package;
                        if (dialog.ShowDialog() != true)
                        {
                            return;
                        }
                        export = dialog.ViewModel;
                    }
                    // The chosen export items are written with the executing application's info,
                    // then saved to the selected path.
                    Exporter.Export(AppInfo.Executing, export.ExportItems).Save(fileName);
                }
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        private static void OnLicenseTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((PackagePage)d).LicenseTextChanged?.Invoke(d, e);

        public event DependencyPropertyChangedEventHandler LicenseTextChanged;

        private static void OnPackageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var page = (PackagePage)d;
            // The field is updated before invalidation, so readers that cannot use the dependency
            // property already see the new package.
            page._packageViewModel = (PackageViewModel)e.NewValue;
            page.InvalidatePrintSource();
        }

        /// <summary>Updates the License Warning</summary>
        private void UpdateLicenseText()
        {
            // A null FirstInstall selects the no-steps-executed warning, and any other value
            // selects the one-step-executed warning; InvokeOrBegin runs the setter through
            // ViewModelThreads rather than on the calling thread.
            if (this.Package.Definition.FirstInstall == null)
            {
                ViewModelThreads.InvokeOrBegin
                    (() => this.LicenseText = DeployAppStrings.License_Required_for_Package_No_Steps_Executed);
            }
            else
            {
                ViewModelThreads.InvokeOrBegin
                    (() => this.LicenseText = DeployAppStrings.License_Required_for_Package_Only_One_Step_Executed);
            }
        }
    }
}

/*
 * Lists a package's schedules in a grid, tracks which are selected, and supplies a cached report
 * print source built from that selection. Every selection change disposes and clears the cache, so
 * the next read of PrintSources rebuilds it from the current selection under a lock. The
 * deploy-once command is enabled only outside non-enterprise licence mode, with a schedule
 * selected and a deployable data-context package. The control listens for paste-finished events
 * only while visible, and for attach-finished events only on its current data-context package;
 * both move the selection to the affected schedules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.License;
using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Reports;
using QuabeNix.ZALVOTODeploy.Schedules;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    /// <summary>
    /// Interaction logic for PackagePageScheduleList.xaml
    /// </summary>
    internal sealed partial class PackagePageScheduleList : AAUserControl, IReportSourceProvider
    {
        public PackagePageScheduleList()
        {
            InitializeComponent();

            // Each selection change discards the cached report, so the report never describes an
            // earlier selection.
            SelectedSchedules.Changed.Subscribe((sender, args) => InvalidatePrintSource());
        }

        public IEnumerable<ScheduleViewModel> AllSchedules
        {
            // OfType skips any items in the source that are not ScheduleViewModel instances.
            get { return ((IEnumerable)List.ItemsSource).OfType<ScheduleViewModel>(); }
        }

        public PackageViewModel Package
        {
            get { return (PackageViewModel)GetValue(PackageProperty); }
            set { SetValue(PackageProperty, value); }
        }

        internal ScheduleViewModel SelectedSchedule
        {
            get
            {
                // Reads the grid's current item, which may differ from SelectedItem, and yields
                // null for a non-schedule item.
                return List.CurrentItem as ScheduleViewModel;
            }
            set
            {
                List.SelectedItem = value;
                // The focused row is moved as well, so focus follows the new selection.
                List.View.FocusedRowHandle = List.GetRowHandleByRowObject(value);
            }
        }

        public SelectedSchedulesCollection SelectedSchedules
        {
            get { return List.SelectedSchedules; }
        }

        bool IPrintSourceProviderBase.CanPrint
        {
            // True only when at least one schedule is selected.
            get { return SelectedSchedules.Select(item => item.Model).IsNotEmpty(); }
        }

        IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
        {
            get
            {
                lock (_printSourceLock)
                {
                    // Builds a single source lazily, so repeated reads return the same cached
                    // source until the selection changes.
                    if (_printSource.IsEmpty())
                    {
                        _printSource.Add(CreatePrintSource());
                    }

                    return _printSource;
                }
            }
        }

        void IPrintSourceProviderBase.InvalidatePrintSource()
        {
            InvalidatePrintSource();
        }

        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
        {
            get { return new List<IReportSourceProvider>(); }
        }

        private ScheduleReportSourceViewModel CreatePrintSource()
        {
            // The report is created through a factory delegate over SelectedSchedules, and the
            // models are passed as a deferred Select query over the same collection.
            return new ScheduleReportSourceViewModel(this, new ScheduleReportSource(() => new SchedulesXtraReport(SelectedSchedules), SelectedSchedules.Select(item => item.Model)));
        }

        private void DeployOnce_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command starts out disabled, so every early return leaves it disabled.
            e.Handled = true;
            e.CanExecute = false;

            if (ProductLicenseViewModel.Current.IsNotEnterpriseMode)
            {
                return;
            }

            var schedule = List.SelectedItem as ScheduleViewModel;
            var package = DataContext as PackageViewModel;
            // The null-conditional comparison treats a missing package as not deployable; the
            // package comes from DataContext, not from the Package property.
            if (null != schedule && package?.CanDeploy == true)
            {
                e.CanExecute = true;
            }
        }

        private void DeployOnce_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();
                e.Handled = true;

                var schedule = List.SelectedItem as ScheduleViewModel;
                var package = DataContext as PackageViewModel;
                // Re-checks the schedule and package at execution time, but not the licence mode.
                if (null != schedule && package?.CanDeploy == true)
                {
                    schedule.Commands.CreateDeployment.Execute(package);
                }
            }
            catch (Exception ex)
            {
                // Failures during deployment are shown as a warning instead of propagating to the
                // caller.
                Prompt.Warning(ex);
            }
        }

        [NotNull]
        public static readonly DependencyProperty PackageProperty = DependencyProperty.Register("Package", typeof(PackageViewModel), typeof(PackagePageScheduleList), new FrameworkPropertyMetadata(null));

        private void InvalidatePrintSource()
        {
            lock (_printSourceLock)
            {
                // Each cached source is disposed before the cache is cleared; the next
                // PrintSources read then builds a new one.
                _printSource.ForEach(ps => ps.Dispose());
                _printSource.Clear();
            }
        }

        private readonly Collection<ScheduleReportSourceViewModel> _printSource = new Collection<ScheduleReportSourceViewModel>();
        private readonly object _printSourceLock = new object();

        private void List_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                // While hidden, the control does not react to paste results, so it does not change
                // its selection.
                ScheduleViewModel.CommandHandlers.PasteFromClipboardFinished.Published += PasteFromClipboardFinished_Published;
            }
            else
            {
                ScheduleViewModel.CommandHandlers.PasteFromClipboardFinished.Published -= PasteFromClipboardFinished_Published;
            }
        }

        private void OnAttachSchedulesFinishedOnPublished(IEnumerable<ScheduleViewModel> schedules)
        {
            List.GotoSchedules(schedules.ToArray());
        }

        public void ShowSchedule(ScheduleViewModel schedule)
        {
            List.SelectedItem = schedule;
        }

        private void PackagePageScheduleList_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((PackageViewModel)e.OldValue)?.OnAttachSchedulesFinished.Unsubscribe(OnAttachSchedulesFinishedOnPublished);
            ((PackageViewModel)e.NewValue)?.OnAttachSchedulesFinished.Subscribe(OnAttachSchedulesFinishedOnPublished);
        }

        private void PasteFromClipboardFinished_Published(IEnumerable<ScheduleViewModel> schedules)
        {
            // Materialised once so AddItems and First see the same items; an empty result makes
            // First throw.
            schedules = schedules.AsList();
            List.SelectedItems.Clear();
            List.SelectedItems.AddItems(schedules);
            List.View.FocusedRowHandle = List.GetRowHandleByRowObject(schedules.First());
        }
    }
}

/*
 * Hosts the schedule list and offers the schedules selected in it as a print and report source.
 * The print source is built on the first read of PrintSources and cached as the only item in
 * _printSource. Any change to the selection disposes and clears that cache, so the next read
 * rebuilds it from the current selection. Building and invalidating both take _printSourceLock
 * around the shared collection. The control reports no child report providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using QuabeNix.ZALVOTODeploy.Reports;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.DevEx;
using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy;
namespace QuabeNix.ZALVOTODeploy.Schedules {
    public partial class AllSchedulesPageScheduleList : AAUserControl, IReportSourceProvider, IPrintSourceProviderBase {
        [NotNull]
        public static readonly DependencyProperty SelectedSchedulesProperty =
            DependencyProperty.Register(nameof(SelectedSchedules), typeof(SelectedSchedulesCollection), typeof(AllSchedulesPageScheduleList), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        public AllSchedulesPageScheduleList() {
            InitializeComponent();
            // The subscription comes after InitializeComponent because SelectedSchedules reads
            // from List, which is created when the XAML loads.
            SelectedSchedules.Changed.Subscribe((sender, args) => InvalidatePrintSource());
        }
        public SelectedSchedulesCollection SelectedSchedules {
            get { return List.SelectedSchedules; }
        }
        bool IPrintSourceProviderBase.CanPrint {
            get {
                // Printing is allowed only while at least one schedule is selected.
                return SelectedSchedules.Select(item => item.Model).IsNotEmpty();
            }
        }
        IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources {
            get {
                lock(_printSourceLock) {
                    // A print source is built only when the cache is empty, so at most one is
                    // held. The caller gets the cached collection itself.
                    if(_printSource.IsEmpty()) _printSource.Add(CreatePrintSource());
                    return _printSource;
                }
            }
        }
        void IPrintSourceProviderBase.InvalidatePrintSource() {
            InvalidatePrintSource();
        }
        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders {
            // A new empty list is returned on each read, so there are no nested providers to walk.
            get { return new List<IReportSourceProvider>(); }
        }
        private ScheduleReportSourceViewModel CreatePrintSource() {
            // The report is passed as a factory, so SchedulesXtraReport is created only when the
            // source invokes it.
            return new ScheduleReportSourceViewModel(this,
                new ScheduleReportSource(() => new SchedulesXtraReport(SelectedSchedules),
                    SelectedSchedules.Select(item => item.Model)));
        }
        private void InvalidatePrintSource() {
            lock(_printSourceLock) {
                // Each cached source is disposed before the collection is cleared, so its
                // resources are released before the reference is dropped.
                _printSource.ForEach(ps => ps.Dispose());
                _printSource.Clear();
            }
        }
        private readonly Collection<ScheduleReportSourceViewModel> _printSource = new Collection<ScheduleReportSourceViewModel>();
        private readonly object _printSourceLock = new object();
    }
}

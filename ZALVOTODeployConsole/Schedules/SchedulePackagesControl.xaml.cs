/*
 * Shows a schedule's packages in a grid and lets the user reorder them by drag and drop. When the
 * data context becomes a schedule, the grid is bound to the temporary package list for a new
 * schedule or to the saved list otherwise. The control also subscribes to the schedule's
 * attach-finished command so newly attached packages get selected. Drops become a move of the
 * current package selection to the drop position.
 */
using System.Collections.Generic;
using System.Windows;
using QuabeNix.Controls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;
using QuabeNix.DevEx;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.RBAC;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    /// <summary>
    /// Interaction logic for SchedulePackagesControl.xaml
    /// </summary>
    public partial class SchedulePackagesControl : AAUserControl
    {
        /// <summary>
        /// The current collection of selected packages
        /// </summary>
        public SelectedPackageDetailsCollection SelectedPackages { get; } = new SelectedPackageDetailsCollection();

        /// <summary>
        /// Creates a new <see cref="SchedulePackagesControl"/>
        /// </summary>
        public SchedulePackagesControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Retrieves the <see cref="FrameworkElement.DataContext"/>
        /// as a <see cref="ScheduleViewModel"/>.
        /// </summary>
        [CanBeNull]
        private ScheduleViewModel Schedule => DataContext as ScheduleViewModel;


        private void AttachToPackagesFinished(IEnumerable<PackageViewModel> packages)
        {
            PackageGrid.SelectRows(packages);
        }

        private void GridDragDropManager_OnDrop(object sender, GridDropEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();

                // Marked handled before validation, so the grid's default drop handling is skipped
                // even for targets rejected below.
                e.Handled = true;
                var schedule = DataContext as ScheduleViewModel;

                //drop manually handled or invalid drop
                if (schedule == null || e.DropTargetType == DropTargetType.DataArea || e.DropTargetType == DropTargetType.InsertRowsIntoNode ||
                    e.DropTargetType == DropTargetType.InsertRowsIntoGroup || e.TargetRowHandle == int.MinValue)
                {
                    return;
                }

                var toIndex = e.TargetRowHandle;
                // Inserting after a row targets the next index: dropping after row handle 3 moves
                // the selection to index 4.
                if (e.DropTargetType == DropTargetType.InsertRowsAfter)
                    toIndex += 1;

                schedule.Commands.Move(SelectedPackages, toIndex);
            }
            catch (System.Exception ex)
            {
                // Any failure during the move is shown to the user as a warning instead of
                // propagating out of the drop event.
                Prompt.Warning(ex);
            }
        }
        /// <summary>
        /// Wires up the packages in a new schedule
        /// </summary>
        private void SchedulePackagesControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Schedule != null)
            {
                // A new schedule that already has packages copies them into TempPackages first,
                // which the grid then shows.
                if (Schedule.IsNew && Schedule.Packages.IsNotEmpty())
                {
                    Schedule.PopulateTempPackages();
                }

                PackageGrid.ItemsSource = Schedule.IsNew
                    ? Schedule.TempPackages.SynchronizedView
                    : Schedule.Packages.SynchronizedView;

                Schedule.Commands.AttachToPackagesFinished.Subscribe(AttachToPackagesFinished);
            }
        }
    }
}

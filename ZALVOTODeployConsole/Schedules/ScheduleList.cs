/*
 * Provides a multi-select schedule grid that mirrors its selection into SelectedSchedules and
 * derives commands, output titles and a tri-state enabled flag from it. Each selection change and
 * each IsEnabled change on a selected item leads to IsSelectedSchedulesEnabledChanged, which
 * recomputes the titles and SelectedSchedulesEnabled. The Open, Delete and copy actions work on
 * that same selection. Export is registered with OutputManager: GetExportFileTypes offers the
 * schedule definition type, and ExportFile writes the selected schedules, or all rows when none
 * are selected.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.DevEx;
using QuabeNix.Output;
using QuabeNix.RBAC;
using DevExpress.Xpf.Grid;
using DevExpress.XtraGrid;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    public class ScheduleList : TableGrid
    {
        /// <summary>
        /// A single shared instance, so the type offered in GetExportFileTypes is the same object
        /// that ExportFile compares against.
        /// </summary>
        private static readonly DialogFileType _scheduleDefinitionFileType = new DialogFileType( DeployAppStrings.File_Browser_Type_Schedule_Definition, "xml" );

        /// <summary>
        /// Read-only property key: only this class can set AddSchedule, through its private setter,
        /// while AddScheduleProperty exposes the property for binding.
        /// </summary>
        [NotNull] private static readonly DependencyPropertyKey _addScheduleProperty = DependencyProperty.RegisterReadOnly( nameof(AddSchedule), typeof(ICommand), typeof(ScheduleList), new FrameworkPropertyMetadata( null ) );

        /// <summary>
        /// Tri-state summary of the selection: true when all selected schedules are enabled, false
        /// when all are disabled or none are selected, null when they are mixed.
        /// </summary>
        [NotNull] public static readonly DependencyProperty SelectedSchedulesEnabledProperty = DependencyProperty.Register( nameof(SelectedSchedulesEnabled), typeof(bool?), typeof(ScheduleList), new FrameworkPropertyMetadata( null ) );

        public SelectedSchedulesCollection SelectedSchedules { get; } = new SelectedSchedulesCollection();

        public ScheduleList()
        {
            SelectionMode   = MultiSelectMode.MultipleRow;
            // The grid writes its selected rows into SelectedSchedules, and that collection's
            // Changed event then drives This_SelectionChanged.
            SelectedObjects = SelectedSchedules;
            
            CopyToDataObject += This_CopyToDataObject;

            // Property changes on selected schedules are routed to ChildPropertyChanged, so
            // toggling one schedule updates the tri-state flag without any change to the
            // selection.
            SelectedSchedules.BindPropertyChanged( ChildPropertyChanged );
            SelectedSchedules.Changed.Published += This_SelectionChanged;

            CommandBindings.Add( new CommandBinding( ApplicationCommands.Open,
                                                     OpenCommandExecuted,
                                                     OpenCommandCanExecute ) );

            CommandBindings.Add( new CommandBinding( ApplicationCommands.Delete,
                                                     DeleteCommandExecuted,
                                                     DeleteCommandCanExecute ) );

            OutputManager.AddGetExportFileTypesHandler( this, GetExportFileTypes );
            OutputManager.AddExportFileHandler( this, ExportFile );
            
            // Marks the view exportable and computes the initial titles and enabled state once the
            // control has loaded, because the selection may already exist by then.
            Loaded += ( sender, args ) =>
                      {
                          OutputManager.SetIsExportable( View, true );

                          IsSelectedSchedulesEnabledChanged();
                      };
        }

        public ICommand AddSchedule
        {
            get { return (ICommand)GetValue( AddScheduleProperty ); }
            private set { SetValue( _addScheduleProperty, value ); }
        }

        public static DependencyProperty AddScheduleProperty => _addScheduleProperty.DependencyProperty;

        public ScheduleViewModel SelectedSchedule
        {
            // Returns the focused row, which need not be part of a multi-row selection, or null
            // when the focused row is not a ScheduleViewModel.
            get { return GetFocusedRow() as ScheduleViewModel; }
            set { View.SelectOneRow( value ); }
        }

        public bool? SelectedSchedulesEnabled
        {
            get { return (bool?)GetValue( SelectedSchedulesEnabledProperty ); }
            set { SetValue( SelectedSchedulesEnabledProperty, value ); }
        }

        private void ChildPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Only IsEnabled changes can alter SelectedSchedulesEnabled, so other property changes
            // are ignored; the recompute goes through ViewModelThreads.InvokeOrBegin.
            if ( e.HasProperty( ScheduleViewModel.IsEnabledProperty.Name ) )
            {
                ViewModelThreads.InvokeOrBegin( IsSelectedSchedulesEnabledChanged );
            }
        }

        private void ExportFile( object sender, ExportFileEventArgs e )
        {
            // Any exception, including one from Save or from the ItemsSource cast, is shown as a
            // warning instead of propagating to the export caller.
            try
            {
                if ( e.FileType == _scheduleDefinitionFileType )
                {
                    Prompt.ShowWaitPointer();

                    // Exports the selection if there is one, otherwise every row; ItemsSource must
                    // be an IEnumerable<ScheduleViewModel> or the cast throws into the catch
                    // below.
                    var schedulesToExport = !SelectedSchedules.IsEmpty()
                                                ? (IEnumerable<ScheduleViewModel>)SelectedSchedules
                                                : (IEnumerable<ScheduleViewModel>)ItemsSource;

                    Exporter.Export( AppInfo.Executing, schedulesToExport )
                            .Save( e.FileName );
                }
            }
            catch ( Exception ex )
            {
                Prompt.Warning( ex );
            }
        }

        private void GetExportFileTypes( object sender, GetExportFileTypesEventArgs e )
        {
            e.FileTypes.Add( _scheduleDefinitionFileType );

            // Marks the request handled after adding the schedule definition file type.
            e.Handled = true;
        }

        /// <summary>
        /// Replaces the selection with the given schedules and focuses the one with the smallest
        /// row handle, e.g. handles 4, 1 and 7 focus 1; if none of them are rows in the grid, focus
        /// is left as it was.
        /// </summary>
        public void GotoSchedules( params ScheduleViewModel[] schedules )
        {
            UnselectAll();
            SelectedItems.AddItems( schedules );
            int[] handles = GetSelectedRowHandles();

            if ( handles.Any() )
            {
                View.FocusedRowHandle = handles.Min();
            }
        }

        /// <summary>
        /// Recomputes output titles and SelectedSchedulesEnabled from the current selection; both
        /// the control and its View receive the same title.
        /// </summary>
        private void IsSelectedSchedulesEnabledChanged()
        {
            if ( this.SelectedSchedules.Count == 1 )
            {
                // A single schedule with an empty name is titled by its Id instead.
                if ( this.SelectedSchedules.First.Name.IsEmpty() )
                {
                    OutputManager.SetTitle( this,
                                            DeployAppStrings.Output_Title_Schedule_ID.FormatWith( this.SelectedSchedules.First.Id ) );
                    OutputManager.SetTitle( View,
                                            DeployAppStrings.Output_Title_Schedule_ID.FormatWith( this.SelectedSchedules.First.Id ) );
                }
                else
                {
                    OutputManager.SetTitle( this,
                                            this.SelectedSchedules.First.Name );
                    OutputManager.SetTitle( View,
                                            this.SelectedSchedules.First.Name );
                }
            }
            else
            {
                OutputManager.SetTitle( this, DeployAppStrings.Output_Title_Schedules );
                OutputManager.SetTitle( View, DeployAppStrings.Output_Title_Schedules );
            }

            // Maps the selection to enabled flags, e.g. [true, false] gives null, [true, true]
            // gives true, and an empty selection gives false through the first branch.
            var values = this.SelectedSchedules.Select( item => item.IsEnabled ).ToList();

            if ( this.SelectedSchedules == null ||
                 this.SelectedSchedules.Count == 0 )
            {
                this.SelectedSchedulesEnabled = false;
            }
            else if ( values.All( item => item ) )
            {
                this.SelectedSchedulesEnabled = true;
            }
            else if ( values.All( item => !item ) )
            {
                this.SelectedSchedulesEnabled = false;
            }
            else
            {
                this.SelectedSchedulesEnabled = null;
            }
        }

        private void OpenCommandCanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // CanExecute keeps its default of false unless exactly the Single branch below sets
            // it, so Open is unavailable when Single is null.
            e.Handled = true;

            if ( SelectedSchedules.Single != null )
            {
                e.CanExecute = SelectedSchedules.Single.Commands.OpenForEdit.CanExecute;
            }
        }

        private void OpenCommandExecuted( object sender, ExecutedRoutedEventArgs e )
        {
            SelectedSchedules.Single?.Commands.OpenForEdit.Execute();
        }

        private void DeleteCommandCanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            e.Handled = true;
            // Delete needs at least one selected schedule and modify permission from the current
            // RBAC manager.
            e.CanExecute = SelectedSchedules.Any() && RBACManager.Current.HasPermissionToModify;
        }

        private void DeleteCommandExecuted( object sender, ExecutedRoutedEventArgs e )
        {
            // Passes a list copy of the selection, so changes to SelectedSchedules during the
            // prompt do not alter what is being deleted.
            ScheduleViewModel.PromptDelete( SelectedSchedules.ToList() );
        }

        private void This_CopyToDataObject( object sender, CopyToDataObjectArgs e )
        {
            try
            {
                Prompt.ShowWaitPointer();

                // Copying uses only the selected schedules, never the whole list, and failures are
                // shown as warnings.
                ScheduleViewModel.CopySchedulesToDataObject( e.DataObject, SelectedSchedules );
            }
            catch ( Exception ex )
            {
                Prompt.Warning( ex );
            }
        }

        private void This_SelectionChanged( object sender, NotifyListChangedEventArgs<ScheduleViewModel> e )
        {
            // AddSchedule follows the single selected schedule's command and becomes null
            // otherwise; it is set before the design-mode check, so it also updates in the
            // designer.
            AddSchedule = SelectedSchedules.Single?.Commands.AddSchedule;

            if ( this.GetIsDesignMode() )
            {
                return;
            }

            ViewModelThreads.InvokeOrBegin( IsSelectedSchedulesEnabledChanged );
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.ZALVOTODeploy.RBAC;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.RBAC;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    /// <summary>
    /// Window for selecting schedules.
    /// </summary>
    public partial class SelectScheduleWindow
    {
        /// <summary> The permission tracker used to determine if the user has permission to modify. </summary>
        public DeploymentPermissionTracker PermissionTracker { get; } = new DeploymentPermissionTracker();


        /// <summary>
        /// Constructs a new <see cref="SelectScheduleWindow"/>.
        /// </summary>
        public SelectScheduleWindow(List<ScheduleViewModel> alreadyAttached)
        {
            AlreadyAttached = alreadyAttached;
            InitializeComponent();
            List.Grid.FilterBox = FilterBox;
            List.Grid.Columns.Add(new ScheduleIdColumn());
            List.Grid.Columns.Add(new ScheduleNameColumn());
            List.Grid.ItemsSource = ScheduleViewModel.AllSchedules.Except(alreadyAttached).ToList();
            using (var regSettings = this.Settings())
                regSettings.ReadWindowSize(this);
        }


        /// <summary>
        /// The intial list of schedules that should not be selectable (and will be filtered out).
        /// </summary>
        public List<ScheduleViewModel> AlreadyAttached { get; set; }


        /// <summary> The currently selected schedules in the grid. </summary>
        private IEnumerable<ScheduleViewModel> SelectedSchedules
        {
            get { return List.Grid.SelectedItems.OfType<ScheduleViewModel>().ToList(); }
        }


        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            ScheduleViewModel.CommandHandlers.OnPromptForSchedules.Published += OnPromptForSchedules_Published;
        }


        private static void OnPromptForSchedules_Published(ScheduleViewModel.CommandHandlers.PromptForSchedulesEventArgs e)
        {
            e.Schedules.AddItems(SelectSchedules(e.AlreadyAttached));
        }


        private void Save_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (!IsLoaded)
                return;

            try
            {
                e.CanExecute = PermissionTracker.HasPermissionToModify && SelectedSchedules.IsNotEmpty();
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }


        private void Save_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();
                this.Close(true);
            }
            catch (System.Exception ex)
            {
                Prompt.Warning(ex);
            }
        }


        /// <summary>
        /// Shows the find schedule window and returns a collection of schedules that were selected.
        /// </summary>
        public static IEnumerable<ScheduleViewModel> SelectSchedules(List<ScheduleViewModel> alreadyAttached)
        {
            List<ScheduleViewModel> schedules = new List<ScheduleViewModel>();

            var win = new SelectScheduleWindow(alreadyAttached);
            if (win.ShowDialog(ProductApplication.ActiveWindow))
            {
                schedules.AddRange(win.SelectedSchedules);
            }

            return schedules;
        }
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using QuabeNix.Controls;
    using QuabeNix.Data;
    using QuabeNix.ScheduleTriggers;

    /// <summary>
    /// What the schedule list and its window do with a schedule: open it, and copy or export it.
    /// </summary>
    public sealed partial class ScheduleViewModel : ITransferable
    {
        /// <summary>
        /// The data format of copied schedules' ids.
        /// </summary>
        [NotNull]
        public const string ScheduleIdsFormat = "ZALVOTODeploy.ScheduleIds";

        public enum ScheduleSelectedTabTypes
        {
            Default,
            Triggers,
        }

        private ScheduleCommandSet _commands;

        [NotNull]
        public ScheduleCommandSet Commands => _commands ?? (_commands = new ScheduleCommandSet(this));

        public static void CopySchedulesToDataObject([NotNull] DataObject dataObject, [NotNull] IEnumerable<ScheduleViewModel> schedules)
        {
            var list = schedules.ToList();
            dataObject.SetData(ScheduleIdsFormat, string.Join(",", list.Select(item => item.Id)));
            dataObject.SetText(string.Join(Environment.NewLine, list.Select(item => item.Name)));
        }

        public TransferMap ToTransfer()
        {
            var map = new TransferMap("Schedule");
            map.Add(nameof(Name), Name, false);
            map.Add(nameof(IsEnabled), IsEnabled.ToString(), false);
            map.Add(nameof(Start), Start.ToString("o"), false);
            map.Add(nameof(Interval), Interval?.ToString(), true);
            map.Add(nameof(Targets), string.Join(",", Targets), true);
            map.Add("PackageIds", string.Join(",", Model.PackageIds), true);
            return map;
        }

        /// <summary>
        /// A request to open a schedule in its window, at a tab and trigger.
        /// </summary>
        public sealed class OpenScheduleEventArgs
        {
            public OpenScheduleEventArgs([NotNull] ScheduleViewModel schedule, [CanBeNull] ScheduleTriggerViewModel trigger = null)
            {
                Schedule = schedule;
                Trigger = trigger;
            }

            [NotNull]
            public ScheduleViewModel Schedule { get; }

            [CanBeNull]
            public ScheduleTriggerViewModel Trigger { get; }

            public ScheduleSelectedTabTypes SelectedTabType { get; set; }

            /// <summary>
            /// Run after the window saves the schedule.
            /// </summary>
            [CanBeNull]
            public Action PostAction { get; set; }
        }
    }

    /// <summary>
    /// A schedule's commands, as the lists run them.
    /// </summary>
    public sealed class ScheduleCommandSet
    {
        public ScheduleCommandSet([NotNull] ScheduleViewModel schedule)
        {
            OpenForEdit = new ScheduleOpenCommand(schedule, ScheduleViewModel.ScheduleSelectedTabTypes.Default);
            AddSchedule = new ScheduleOpenCommand(schedule, ScheduleViewModel.ScheduleSelectedTabTypes.Triggers);
            CreateDeployment = new RelayCommand<PackageViewModel>(package => Deployments.DeploymentViewModel.CommandHandlers.OnPromptToStart.Publish(new Deployments.DeploymentViewModel(package, schedule.Targets.ToList(), null)));
            _schedule = schedule;
        }

        [NotNull]
        private readonly ScheduleViewModel _schedule;

        /// <summary>
        /// Published with the packages attached to the schedule, for its packages control to select.
        /// </summary>
        [NotNull]
        public NotifyPublisher<IEnumerable<PackageViewModel>> AttachToPackagesFinished { get; } = new NotifyPublisher<IEnumerable<PackageViewModel>>();

        /// <summary>
        /// Moves the packages that the packages control has selected to the row at the index (a drop there).
        /// </summary>
        public void Move([NotNull] IEnumerable<SchedulePackageViewModel> packages, int toIndex) => _schedule.MovePackages(packages, toIndex);

        /// <summary>
        /// Deploy once: shows a new deployment of the package to the schedule's targets in the deployment window.
        /// </summary>
        [NotNull]
        public RelayCommand<PackageViewModel> CreateDeployment { get; }

        [NotNull]
        public ScheduleOpenCommand OpenForEdit { get; }

        /// <summary>
        /// Opens the schedule at its triggers.
        /// </summary>
        [NotNull]
        public ScheduleOpenCommand AddSchedule { get; }
    }

    /// <summary>
    /// Opens the schedule in its window (ScheduleViewModel.CommandHandlers.OnOpenForEdit).
    /// </summary>
    public sealed class ScheduleOpenCommand : ICommand
    {
        [NotNull]
        private readonly ScheduleViewModel _schedule;

        private readonly ScheduleViewModel.ScheduleSelectedTabTypes _tab;

        public ScheduleOpenCommand([NotNull] ScheduleViewModel schedule, ScheduleViewModel.ScheduleSelectedTabTypes tab)
        {
            _schedule = schedule;
            _tab = tab;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute => true;

        bool ICommand.CanExecute(object parameter) => CanExecute;

        public void Execute(object parameter = null) => ScheduleViewModel.CommandHandlers.OnOpenForEditPublish(new ScheduleViewModel.OpenScheduleEventArgs(_schedule) { SelectedTabType = _tab });
    }
}

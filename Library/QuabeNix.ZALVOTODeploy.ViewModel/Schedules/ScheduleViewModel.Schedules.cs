namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Containers;
    using QuabeNix.ZALVOTODeploy.Deployments;

    /// <summary>
    /// The schedules' rows as the console lists, edits, attaches and deploys them: the Schedules row that the
    /// service's StartScheduledDeployments reads.
    /// </summary>
    public sealed partial class ScheduleViewModel
    {
        [NotNull]
        public static readonly NotifyProperty IsEnabledProperty = new NotifyProperty(nameof(IsEnabled));

        [NotNull]
        public static readonly NotifyProperty IdProperty = new NotifyProperty(nameof(Id));

        private Schedule _model;

        private ScheduleViewModel([NotNull] Schedule model)
            : this(model.ScheduleId)
        {
            _model = model;
            Targets.AddRange(model.Computers.Select(item => item.Name));
        }

        /// <summary>
        /// Every schedule, as the last Refresh read them.
        /// </summary>
        [NotNull]
        public static NotifyCollection<ScheduleViewModel> AllSchedules { get; } = new NotifyCollection<ScheduleViewModel>();

        [NotNull]
        public Schedule Model => _model ?? (_model = (Id == null ? null : Schedule.Open(Id)) ?? Schedule.Create());

        public bool IsNew => Id == null;

        [NotNull]
        public string Name
        {
            get => Model.Name;
            set => Model.Name = value ?? string.Empty;
        }

        public bool IsEnabled => Model.IsEnabled;

        /// <summary>
        /// The trigger: the first run, then every Interval minutes when there is one.
        /// </summary>
        public DateTime Start
        {
            get => Model.Start;
            set => Model.SetTrigger(value, Interval);
        }

        public int? Interval
        {
            get => Model.Interval;
            set => Model.SetTrigger(Start, value);
        }

        public DateTime NextRun => Model.GetNextRun(DateTime.Now);

        public TimeSpan NextRunElapsed => NextRun == DateTime.MaxValue ? TimeSpan.MinValue : NextRun.Elapsed();

        /// <summary>
        /// The computer names that the schedule deploys to.
        /// </summary>
        [NotNull]
        public List<string> Targets { get; } = new List<string>();

        public int TargetCount => Targets.Count;

        [NotNull]
        public List<PackageViewModel> Packages => Model.PackageIds.Select(id => PackageViewModel.Get(new PackageId(id))).Where(item => item != null).ToList();

        public int PackageCount => Model.PackageIds.Count;

        /// <summary>
        /// The schedule window's check: a schedule without targets is not saved.
        /// </summary>
        public bool CanSave => Targets.IsNotEmpty();

        [NotNull]
        public static ScheduleViewModel NewSchedule() => new ScheduleViewModel(Schedule.Create());

        [CanBeNull]
        public static ScheduleViewModel Get([CanBeNull] ScheduleId id) => id == null ? null : AllSchedules.FirstOrDefault(item => item.Id == id);

        /// <summary>
        /// The schedules that the package is attached to.
        /// </summary>
        [NotNull]
        public static List<ScheduleViewModel> GetForPackage([NotNull] PackageViewModel package) => AllSchedules.Where(item => item.Model.PackageIds.Contains(package.Id.Value)).ToList();

        /// <summary>
        /// Reads the schedules again, keeping the view-models of those already read.
        /// </summary>
        public static void Refresh()
        {
            var schedules = Schedule.OpenAllForConsole().Select(model => Get(model.ScheduleId)?.Reload(model) ?? new ScheduleViewModel(model)).ToList();
            AllSchedules.ResetWith(schedules);
        }

        /// <summary>
        /// Writes the schedule (the window's Save); a new one joins AllSchedules.
        /// </summary>
        public void AcceptChanges()
        {
            if (!CanSave)
            {
                throw new InvalidOperationException(DeployAppStrings.Warning_Add_Targets);
            }

            var isNew = IsNew;
            if (_scheduleTriggers != null)
            {
                Model.IsEnabled = _scheduleTriggers.Any(item => item.IsEnabled);
            }

            Model.Computers.Clear();
            Model.Computers.AddRange(Targets.Distinct(StringComparer.OrdinalIgnoreCase).Select(name => new ScheduleComputer(Model.ScheduleId ?? new ScheduleId(0), name)));
            Model.Save();
            Id = Model.ScheduleId;
            if (isNew)
            {
                AllSchedules.Add(this);
                CommandHandlers.OnCreateScheduleFinished.Publish(this);
            }
            else if (Get(Id) is ScheduleViewModel listed && !ReferenceEquals(listed, this))
            {
                listed.Reload(Schedule.Open(Id) ?? Model);
            }

            _saved = State;

            NotifyAllPropertiesChanged();
        }

        /// <summary>
        /// Enables or disables the schedule, saved at once.
        /// </summary>
        public void SetEnabled(bool value)
        {
            Model.IsEnabled = value;
            _scheduleTriggers = null;
            Model.Save();
            NotifyPropertyChanged(IsEnabledProperty.Name);
        }

        public void AttachPackages([NotNull] IEnumerable<PackageViewModel> packages)
        {
            Model.PackageIds.AddRange(packages.Select(item => item.Id.Value).Where(id => !Model.PackageIds.Contains(id)).Distinct().ToList());
            SavePackages();
        }

        public void DetachPackages([NotNull] IEnumerable<PackageViewModel> packages)
        {
            var ids = packages.Select(item => item.Id.Value).ToList();
            Model.PackageIds.RemoveAll(ids.Contains);
            SavePackages();
        }

        public static void Delete([NotNull] IEnumerable<ScheduleViewModel> schedules)
        {
            foreach (var schedule in schedules.Where(item => !item.IsNew).ToList())
            {
                Schedule.Delete(schedule.Id);
                AllSchedules.Remove(schedule);
            }
        }

        /// <summary>
        /// Deploy once: a new deployment of each of the schedule's packages to its targets, for the deployment window.
        /// </summary>
        [NotNull]
        public List<DeploymentViewModel> CreateDeployOnceDeployments() => Packages.Select(package => new DeploymentViewModel(package, Targets.ToList(), null)).ToList();

        public override bool Equals(object obj) => ReferenceEquals(this, obj) || (obj is ScheduleViewModel other && Id != null && Id == other.Id);

        public override int GetHashCode() => Id?.GetHashCode() ?? 0;

        public static bool operator ==(ScheduleViewModel left, ScheduleViewModel right) => Equals(left, right);

        public static bool operator !=(ScheduleViewModel left, ScheduleViewModel right) => !Equals(left, right);

        private void SavePackages()
        {
            if (!IsNew)
            {
                Model.Save();
            }

            NotifyAllPropertiesChanged();
        }

        [NotNull]
        private ScheduleViewModel Reload([NotNull] Schedule model)
        {
            _model = model;
            _scheduleTriggers = null;
            Targets.Clear();
            Targets.AddRange(model.Computers.Select(item => item.Name));
            NotifyAllPropertiesChanged();
            return this;
        }
    }
}

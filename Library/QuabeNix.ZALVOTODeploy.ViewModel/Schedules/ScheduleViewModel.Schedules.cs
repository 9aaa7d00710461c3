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

        [NotNull]
        private readonly NotifyCollection<SchedulePackageViewModel> _packages = new NotifyCollection<SchedulePackageViewModel>();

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

        /// <summary>
        /// The day of the start, as the trigger editor edits it apart from its time of day.
        /// </summary>
        public DateTime StartDate
        {
            get => Start.Date;
            set => Start = value.Date + Start.TimeOfDay;
        }

        public TimeSpan StartTime
        {
            get => Start.TimeOfDay;
            set => Start = Start.Date + value;
        }

        public DateTime NextRun => Model.GetNextRun(DateTime.Now);

        public TimeSpan NextRunElapsed => NextRun == DateTime.MaxValue ? TimeSpan.MinValue : NextRun.Elapsed();

        /// <summary>
        /// The computer names that the schedule deploys to.
        /// </summary>
        [NotNull]
        public List<string> Targets { get; } = new List<string>();

        public int TargetCount => Targets.Count;

        /// <summary>
        /// The attached packages in their order, as rows over Model.PackageIds: the rows follow the ids.
        /// </summary>
        [NotNull]
        public NotifyCollection<SchedulePackageViewModel> Packages
        {
            get
            {
                SyncPackages();
                return _packages;
            }
        }

        /// <summary>
        /// A new schedule's rows: it keeps its packages in the model until it is saved, so they are the rows of Packages.
        /// </summary>
        [NotNull]
        public NotifyCollection<SchedulePackageViewModel> TempPackages => Packages;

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
        /// Reads the schedules again, keeping the view-models of those already read, and the list itself (so its
        /// selection): only the schedules deleted leave it and the new ones join it, so that the schedule window keeps
        /// the copy it edits of another.
        /// </summary>
        public static void Refresh()
        {
            var schedules = Schedule.OpenAllForConsole().Select(model => Get(model.ScheduleId)?.Reload(model) ?? new ScheduleViewModel(model)).ToList();
            var deleted = AllSchedules.Except(schedules).ToList();
            if (deleted.Count > 0)
            {
                AllSchedules.RemoveItems(deleted);
            }

            var added = schedules.Except(AllSchedules).ToList();
            if (added.Count > 0)
            {
                AllSchedules.AddItems(added);
            }
        }

        /// <summary>
        /// Writes the schedule (the window's Save), with the computers of its targets' links as read now; a new one joins
        /// AllSchedules.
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
            Model.Computers.AddRange((_targetsEditorTargets?.ComputerNames ?? Targets).Distinct(StringComparer.OrdinalIgnoreCase).Select(name => new ScheduleComputer(Model.ScheduleId ?? new ScheduleId(0), name)));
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
        /// Fills the rows of a new schedule's packages (TempPackages) from the packages it was given.
        /// </summary>
        public void PopulateTempPackages() => SyncPackages();

        /// <summary>
        /// Moves the packages to the row at the index, before the others there; the window's Save writes the order.
        /// </summary>
        public void MovePackages([NotNull] IEnumerable<SchedulePackageViewModel> packages, int toIndex)
        {
            var ids = packages.Select(item => item.Id.Value).ToList();
            var moved = Model.PackageIds.Where(ids.Contains).ToList();
            var index = toIndex - Model.PackageIds.Take(toIndex).Count(ids.Contains);
            Model.PackageIds.RemoveAll(ids.Contains);
            Model.PackageIds.InsertRange(Math.Max(0, Math.Min(index, Model.PackageIds.Count)), moved);
            SyncPackages();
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
            var attached = packages.Where(item => !Model.PackageIds.Contains(item.Id.Value)).ToList();
            Model.PackageIds.AddRange(attached.Select(item => item.Id.Value).Distinct().ToList());
            SavePackages();
            attached.ForEach(item => item.NotifySchedulesChanged());
            Commands.AttachToPackagesFinished.Publish(attached);
        }

        public void DetachPackages([NotNull] IEnumerable<PackageViewModel> packages)
        {
            var detached = packages.ToList();
            Model.PackageIds.RemoveAll(detached.Select(item => item.Id.Value).Contains);
            SavePackages();
            detached.ForEach(item => item.NotifySchedulesChanged());
        }

        public static void Delete([NotNull] IEnumerable<ScheduleViewModel> schedules)
        {
            foreach (var schedule in schedules.Where(item => !item.IsNew).ToList())
            {
                Schedule.Delete(schedule.Id);
                AllSchedules.Remove(schedule);
                schedule.Packages.ForEach(item => item.Package.NotifySchedulesChanged());
            }
        }

        /// <summary>
        /// Deploy once (AllSchedulesPage's handler): a new deployment of each of the schedule's packages, as saved, without
        /// targets, for the deployment window; none unless every package can be deployed.
        /// </summary>
        [NotNull]
        public List<DeploymentViewModel> CreateDeployOnceDeployments()
        {
            // force the 'fresh' version of the packages
            var packages = Packages.Select(pkg => new PackageViewModel(pkg.Model.OpenPackage())).AsList();
            if (packages.IsEmpty() || !Packages.All(pkg => pkg.CanDeploy))
            {
                return new List<DeploymentViewModel>();
            }

            return packages.Select(item => item != null ? new DeploymentViewModel(item, null, null) : null).Where(item => item != null).ToList();
        }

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

            SyncPackages();
            NotifyAllPropertiesChanged();
        }

        private void SyncPackages()
        {
            var packages = Model.PackageIds.Select(id => PackageViewModel.Get(new PackageId(id))).Where(item => item != null).ToList();
            if (!packages.Select(item => item.Id).SequenceEqual(_packages.Select(item => item.Id)))
            {
                _packages.ResetWith(packages.Select(item => _packages.FirstOrDefault(row => row.Id == item.Id) ?? new SchedulePackageViewModel(item)).ToList());
            }
        }

        [NotNull]
        private ScheduleViewModel Reload([NotNull] Schedule model)
        {
            _model = model;
            if (_scheduleTriggers?[0].IsEnabled != model.IsEnabled)
            {
                _scheduleTriggers = null;
            }

            Targets.Clear();
            Targets.AddRange(model.Computers.Select(item => item.Name));
            SyncPackages();
            NotifyAllPropertiesChanged();
            return this;
        }
    }
}

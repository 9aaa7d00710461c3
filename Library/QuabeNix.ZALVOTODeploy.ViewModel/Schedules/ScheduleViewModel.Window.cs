namespace QuabeNix.ZALVOTODeploy
{
    using System.Collections.Specialized;
    using System.Linq;
    using QuabeNix.Protocol;
    using QuabeNix.RBAC;

    /// <summary>
    /// What the schedule window edits: a copy of the listed schedule, its targets in the TargetsEditor, its options.
    /// </summary>
    public sealed partial class ScheduleViewModel
    {
        private string _saved;

        private TargetsViewModel _targetsEditorTargets;

        [NotNull]
        public SharedLock SharedLock { get; } = new SharedLock();

        [NotNull]
        public RBACManager RBACManager => RBACManager.Current;

        public override bool IsChanged => _saved != null && _saved != State;

        /// <summary>
        /// The targets as the window's TargetsEditor edits them; each change is made to Targets.
        /// </summary>
        [NotNull]
        public TargetsViewModel TargetsEditorTargets
        {
            get
            {
                if (_targetsEditorTargets == null)
                {
                    _targetsEditorTargets = new TargetsViewModel();
                    _targetsEditorTargets.AddComputers(Targets);
                    _targetsEditorTargets.CollectionChanged += TargetsEditorTargets_CollectionChanged;
                }

                return _targetsEditorTargets;
            }
        }

        /// <summary>
        /// The window's options for the service's runs: stop after that many failed runs, or after a successful one.
        /// </summary>
        public int StopAfterFailCount { get; set; } = 1;

        public bool StopAfterFailCountEnabled { get; set; }

        public bool StopAfterSuccess { get; set; }

        [NotNull]
        private string State => string.Join("\n", Name, Start.Ticks, Interval, IsEnabled, string.Join(",", Targets), string.Join(",", Model.PackageIds));

        /// <summary>
        /// A copy of the saved schedule for the window to edit; the listed schedule changes when the copy is saved.
        /// </summary>
        [NotNull]
        public ScheduleViewModel Clone()
        {
            var clone = new ScheduleViewModel(Id == null ? Model : Schedule.Open(Id) ?? Model)
            {
                StopAfterFailCount = StopAfterFailCount,
                StopAfterFailCountEnabled = StopAfterFailCountEnabled,
                StopAfterSuccess = StopAfterSuccess,
            };
            clone._saved = clone.State;
            return clone;
        }

        private void TargetsEditorTargets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Targets.Clear();
            Targets.AddRange(_targetsEditorTargets.Select(item => item.Name));
            NotifyPropertyChanged(nameof(TargetCount));
        }
    }
}

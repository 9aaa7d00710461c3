namespace QuabeNix.ZALVOTODeploy.Deployments
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using QuabeNix.Containers;
    using QuabeNix.Data;

    /// <summary>
    /// A computer of a saved deployment: how far it got and the error it ended with.
    /// </summary>
    public sealed class DeploymentComputerViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty StatusTextProperty = new NotifyProperty(nameof(StatusText));

        [NotNull]
        public static readonly NotifyProperty StepDisplayProperty = new NotifyProperty(nameof(StepDisplay));

        public DeploymentComputerViewModel([NotNull] DeploymentViewModel deployment, [NotNull] DeploymentComputer model)
        {
            Deployment = deployment;
            Model = model;
        }

        [NotNull]
        public DeploymentViewModel Deployment { get; }

        [NotNull]
        public DeploymentComputer Model { get; private set; }

        [CanBeNull]
        public DeploymentId DeploymentId => Deployment.Id;

        [NotNull]
        public string Name => Model.Name;

        public bool IsFailed => Model.IsFailed;

        public bool IsFinished => Model.Stage == "Finished";

        public bool IsQueued => Model.Stage == "Queued";

        /// <summary>
        /// When the computer's deployment was put ahead of the other queued ones.
        /// </summary>
        public DateTime? Prioritized => Deployment.Model.Prioritized;

        /// <summary>
        /// How far the computer got, or the error it ended with.
        /// </summary>
        [NotNull]
        public string StatusText => IsFailed ? Model.Error.Message : IsFinished ? "Successful" : Model.Stage;

        /// <summary>
        /// The step the computer is at or ended at.
        /// </summary>
        [NotNull]
        public string StepDisplay => Model.Steps.LastOrDefault()?.Title ?? string.Empty;

        public TimeSpan? RunTime => Model.Started == null ? (TimeSpan?)null : (Model.Ended ?? DateTime.Now) - Model.Started.Value;

        /// <summary>
        /// Aborts the computer: a queued or running one of its deployment ends aborted.
        /// </summary>
        public void Abort()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("update DeploymentComputers set Stage = 'Aborting' where DeploymentComputerId = @0 and Stage != 'Finished'", Model.RowId);
            }
        }

        /// <summary>
        /// Opens the output of the computer's steps as a text file.
        /// </summary>
        public void OpenLog()
        {
            var file = Path.Combine(Path.GetTempPath(), "ZALVOTO Deploy " + Deployment.Id + " " + Name + ".txt");
            File.WriteAllLines(file, Model.Steps.Select(step => "{0} {1} ({2}){3}{4}{3}".FormatWith(step.Number, step.Title, step.ReturnCode, Environment.NewLine, step.Output ?? step.Error.Message)));
            Process.Start(file);
        }

        internal void Update([NotNull] DeploymentComputer model)
        {
            if (model.Stage != Model.Stage || model.Steps.Count != Model.Steps.Count || model.Ended != Model.Ended)
            {
                Model = model;
                NotifyAllPropertiesChanged();
            }
        }
    }

    /// <summary>
    /// The computers of one or more deployments, by their row, kept up to date as the deployments change.
    /// </summary>
    public sealed class DeploymentComputerViewModelCollection : IEnumerable<KeyValuePair<int, DeploymentComputerViewModel>>
    {
        [NotNull]
        private readonly List<DeploymentViewModel> _deployments;

        [NotNull]
        private readonly Dictionary<int, DeploymentComputerViewModel> _computers = new Dictionary<int, DeploymentComputerViewModel>();

        /// <summary>
        /// The computers of the deployment, read now, or on another thread when loadAsync is set.
        /// </summary>
        public DeploymentComputerViewModelCollection([NotNull] DeploymentViewModel deployment, bool loadAsync, [CanBeNull] Action loadCompleted)
            : this(new List<DeploymentViewModel> { deployment })
        {
            if (loadAsync)
            {
                Task.Run(() => Load(CancellationToken.None, loadCompleted));
            }
            else
            {
                Load(CancellationToken.None, loadCompleted);
            }
        }

        /// <summary>
        /// The thread of the view that made the collection, where its changes are made.
        /// </summary>
        [CanBeNull]
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        private DeploymentComputerViewModelCollection([NotNull] List<DeploymentViewModel> deployments)
        {
            _deployments = deployments;
            _deployments.ForEach(item => item.PropertyChanged.Subscribe((sender, e) => Load(CancellationToken.None, null)));
        }

        [NotNull]
        public NotifyCollection<DeploymentComputerViewModel> Values { get; } = new NotifyCollection<DeploymentComputerViewModel>();

        /// <summary>
        /// The computers of the deployments, read on another thread unless the token cancels it first.
        /// </summary>
        [NotNull]
        public static DeploymentComputerViewModelCollection Create([NotNull] List<DeploymentViewModel> deployments, CancellationToken token, [CanBeNull] Action loadCompleted)
        {
            var collection = new DeploymentComputerViewModelCollection(deployments);
            Task.Run(() => collection.Load(token, loadCompleted), token);
            return collection;
        }

        public IEnumerator<KeyValuePair<int, DeploymentComputerViewModel>> GetEnumerator()
        {
            lock (_computers)
            {
                return _computers.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void Load(CancellationToken token, [CanBeNull] Action loadCompleted)
        {
            var models = _deployments.SelectMany(deployment => DeploymentComputerClient.Current.OpenAllForDeployment(deployment.Id).Select(model => new { deployment, model })).ToList();
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (_context != null && SynchronizationContext.Current != _context)
            {
                _context.Post(state => Apply(models.Select(item => Tuple.Create(item.deployment, item.model)).ToList(), loadCompleted), null);
                return;
            }

            Apply(models.Select(item => Tuple.Create(item.deployment, item.model)).ToList(), loadCompleted);
        }

        private void Apply([NotNull] List<Tuple<DeploymentViewModel, DeploymentComputer>> models, [CanBeNull] Action loadCompleted)
        {
            lock (_computers)
            {
                foreach (var item in models)
                {
                    if (_computers.TryGetValue(item.Item2.RowId, out var computer))
                    {
                        computer.Update(item.Item2);
                    }
                    else
                    {
                        _computers.Add(item.Item2.RowId, new DeploymentComputerViewModel(item.Item1, item.Item2));
                    }
                }

                if (!_computers.Values.SequenceEqual(Values))
                {
                    Values.ResetWith(_computers.Values.ToList());
                }
            }

            loadCompleted?.Invoke();
        }
    }

    /// <summary>
    /// Reads the computers of saved deployments.
    /// </summary>
    public sealed class DeploymentComputerClient
    {
        [NotNull]
        public static DeploymentComputerClient Current { get; } = new DeploymentComputerClient();

        /// <summary>
        /// Puts the queued deployments ahead of the other queued ones.
        /// </summary>
        public void Prioritize([NotNull] HashSet<DeploymentId> ids)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                ids.ForEach(id => database.Execute("update Deployments set Prioritized = @1 where DeploymentId = @0 and Status = 'Queued'", id, DateTime.Now));
            }
        }

        [NotNull]
        public List<DeploymentComputer> OpenAllForDeployment([CanBeNull] DeploymentId id)
        {
            return (id == null ? null : Deployment.Open(id))?.Computers.ToList() ?? new List<DeploymentComputer>();
        }
    }
}

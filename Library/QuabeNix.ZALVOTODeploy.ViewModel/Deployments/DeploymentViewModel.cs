namespace QuabeNix.ZALVOTODeploy.Deployments
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using QuabeNix.Authentication;
    using QuabeNix.Containers;
    using QuabeNix.Data;
    using QuabeNix.RBAC;
    using QuabeNix.Reports;
    using QuabeNix.Runner;
    using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// A deployment as the console shows it: a saved one, read from the database that the service writes, or a new
    /// one that Save queues for the service.
    /// </summary>
    public sealed partial class DeploymentViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty StatusTextProperty = new NotifyProperty(nameof(StatusText));

        private DeploymentViewModel([NotNull] Deployment model, [NotNull] DeploymentComputerCounts counts)
        {
            Model = model;
            ComputerCounts = counts;
        }

        /// <summary>
        /// A new deployment of the package to the computers.
        /// </summary>
        public DeploymentViewModel([NotNull] PackageViewModel package, [CanBeNull] List<string> computers, [CanBeNull] CredentialsId credentialsId)
            : this(Deployment.Create(Assert.NotNull(Packages.Package.Open(package.Id.Value))), new DeploymentComputerCounts())
        {
            Model.Targets.AddRange((computers ?? new List<string>()).Select(name => new TargetPackageComputer(name)));
            CredentialsId = credentialsId;
        }

        /// <summary>
        /// A new deployment of a deployment's package, with its credentials, Run As and scan profile, and the copy mode
        /// and retry queue settings of its own definition where it has one, to the computers.
        /// </summary>
        public DeploymentViewModel([NotNull] DeploymentViewModel deployment, [NotNull] List<string> computers)
            : this(Deployment.Create(Assert.NotNull(Packages.Package.Open(deployment.PackageId.Value))), new DeploymentComputerCounts())
        {
            Model.Targets.AddRange(computers.Select(name => new TargetPackageComputer(name)));
            CredentialsId = deployment.CredentialsId;
            Model.RunAsLocalSystem = deployment.Model.RunAsLocalSystem;
            Model.InventoryScanProfileId = deployment.Model.InventoryScanProfileId;
            var own = deployment.Model.PackageDefinitionId == Model.PackageDefinitionId ? null : PackageDefinition.Open(deployment.Model.PackageDefinitionId);
            if (own?.CopyMode != null)
            {
                CopyMode = own.CopyMode == Packages.CopyMode.Pull ? AppliedCopyMode.LocalCopy : AppliedCopyMode.RemoteExe;
            }

            if (own?.RetryQueueSettings != null)
            {
                RetryQueueSettings.IsInherited = false;
                RetryQueueSettings.IsRetryEnabled = own.RetryQueueSettings.IsRetryEnabled;
                RetryQueueSettings.RetryMaxTries = own.RetryQueueSettings.RetryMaxTries;
            }
        }

        public DeploymentViewModel([NotNull] DeploymentViewModel deployment, [NotNull] IEnumerable<DeploymentComputer> computers)
            : this(deployment, computers.Select(item => item.Name).ToList())
        {
        }

        public DeploymentViewModel([NotNull] DeploymentViewModel deployment, [NotNull] IEnumerable<DeploymentComputerViewModel> computers)
            : this(deployment, computers.Select(item => item.Name).ToList())
        {
        }

        /// <summary>
        /// The saved deployments, newest last, as the last Refresh read them.
        /// </summary>
        [NotNull]
        public static NotifyCollection<DeploymentViewModel> AllDeployments { get; } = new NotifyCollection<DeploymentViewModel>();

        /// <summary>
        /// Raised when Refresh finds that a deployment has finished.
        /// </summary>
        public static event Action DeploymentFinished;

        [NotNull]
        public Deployment Model { get; private set; }

        [CanBeNull]
        public DeploymentId Id => Model.Id;

        public DeploymentStatus Status => Model.Status;

        [NotNull]
        public string StatusText => Status.GetDisplay();

        public DateTime Created => Model.Created;

        public DateTime? Started => Model.Started;

        public DateTime? Finished => Model.Finished;

        /// <summary>
        /// When the deployment last changed.
        /// </summary>
        public DateTime Modified => Finished ?? Started ?? Created;

        /// <summary>
        /// The computer whose console started the deployment, empty for the service's.
        /// </summary>
        [NotNull]
        public string DeployConsole => Model.DeployConsole ?? string.Empty;

        [NotNull]
        public string DeployConsoleUserDisplay => Model.DeployConsoleUser ?? string.Empty;

        /// <summary>
        /// The deployment's schedule; its Id is null for a deployment that no schedule started.
        /// </summary>
        [NotNull]
        public ScheduleViewModel Schedule => new ScheduleViewModel(Model.ScheduleId);

        [NotNull]
        public PackageId PackageId => new PackageId(Model.PackageId);

        /// <summary>
        /// The package deployed, while it is still in the console.
        /// </summary>
        [CanBeNull]
        public PackageViewModel ActualPackage => PackageViewModel.Get(PackageId);

        [CanBeNull]
        public PackageViewModel Package => ActualPackage;

        [NotNull]
        public string PackageName => Model.PackagePath.Substring(Model.PackagePath.LastIndexOf('\\') + 1);

        /// <summary>
        /// The folder the package was in, empty for a package outside every folder.
        /// </summary>
        [NotNull]
        public string FolderPath => Model.PackagePath.Substring(0, Math.Max(0, Model.PackagePath.LastIndexOf('\\')));

        [NotNull]
        public DeploymentComputerCounts ComputerCounts { get; private set; }

        /// <summary>
        /// The credentials the deployment runs with; none means the default credentials.
        /// </summary>
        [CanBeNull]
        public CredentialsId CredentialsId
        {
            get => Model.UserName.IsEmpty() ? null : new CredentialsId(Model.UserName);
            set => Model.UserName = value?.UserName;
        }

        /// <summary>
        /// The computers the deployment is for; not its links, whose computers Save reads.
        /// </summary>
        [NotNull]
        public List<TargetViewModel> Targets => Model.Targets.Where(item => (item as TargetPackageComputer)?.Link == null).Select(item => (TargetViewModel)new TargetPackageComputerViewModel(item as TargetPackageComputer ?? new TargetPackageComputer(item.Name))).ToList();

        /// <summary>
        /// The credentials that the deployment runs with, unless they are the default ones.
        /// </summary>
        [CanBeNull]
        public CredentialsViewModel Credentials => CredentialsViewModel.Get(CredentialsId);

        [CanBeNull]
        public ScheduleId ScheduleId
        {
            get => Model.ScheduleId;
            set => Model.ScheduleId = value;
        }

        /// <summary>
        /// The account the steps run as; none means the package's setting.
        /// </summary>
        public RunAsUser? RunAs
        {
            get => Model.RunAsLocalSystem == null ? (RunAsUser?)null : Model.RunAsLocalSystem.Value ? RunAsUser.LocalSystem : RunAsUser.DeployUser;
            set => Model.RunAsLocalSystem = value == null ? (bool?)null : value == RunAsUser.LocalSystem;
        }

        // The deployment window's other options. Save gives the copy mode and retry queue settings to a definition of
        // the deployment's own, which the service runs; it reads none of the others.
        public AppliedCopyMode CopyMode { get; set; }

        [CanBeNull]
        public DetailReportDefinitionId SendNotify { get; set; }

        public bool? ScanAfterDeployment { get; set; }

        [CanBeNull]
        public InventoryScanProfileViewModel InventoryScanProfile
        {
            get => InventoryScanProfileViewModel.Get(Model.InventoryScanProfileId);
            set => Model.InventoryScanProfileId = value?.Id;
        }

        public bool UseZALVOTOInventoryUser { get; set; }

        [NotNull]
        public RetryQueueSettingsViewModel RetryQueueSettings { get; } = new RetryQueueSettingsViewModel(new RetryQueueSettings());

        [NotNull]
        public OfflineStatusViewModel OfflineStatus { get; } = new OfflineStatusViewModel(new OfflineStatus());

        /// <summary>
        /// The retry queue settings that the deployment inherits, its package's.
        /// </summary>
        [CanBeNull]
        public RetryQueueSettingsViewModel InheritedRetryQueueSettings => ActualPackage == null ? null : new RetryQueueSettingsViewModel(ActualPackage.Definition.ActualRetryQueueSettings);

        [CanBeNull]
        public OfflineStatusViewModel InheritedOfflineStatus => ActualPackage == null ? null : new OfflineStatusViewModel(ActualPackage.Definition.ActualOfflineStatus);

        /// <summary>
        /// What the deployment's links do, such as going to its package's page.
        /// </summary>
        [NotNull]
        public DeploymentCommandSet Commands => new DeploymentCommandSet(this);

        /// <summary>
        /// Whether this is a new deployment that has a target to save it for.
        /// </summary>
        public bool CanSave => Id == null && Model.Targets.Any();

        public bool IsRunning => Status != DeploymentStatus.Finished;

        public bool IsFinished => Status == DeploymentStatus.Finished;

        public bool IsFailed => ComputerCounts.Failed > 0;

        public bool CanDelete => Id != null;

        /// <summary>
        /// What the user may do with the deployment.
        /// </summary>
        [NotNull]
        public RBACManager RBACManager => RBACManager.Current;

        public TimeSpan ElapsedTime => Started == null ? TimeSpan.Zero : (Finished ?? DateTime.Now) - Started.Value;

        [NotNull]
        public string ElapsedTimeFormatted => ElapsedTime.ToString(@"hh\:mm\:ss");

        /// <summary>
        /// Reads the saved deployments and their computer counts, again only for those that are new, running or
        /// changed since, and raises DeploymentFinished when one has finished since.
        /// </summary>
        public static void Refresh()
        {
            var counts = new Dictionary<DeploymentId, DeploymentComputerCounts>();
            List<Dictionary<string, object>> rows;
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                foreach (var row in database.Query(
                    "select DeploymentId, count(*) as Count, sum(Error is not null) as Failed, sum(Stage = 'Finished' and Error is null) as Successful from DeploymentComputers group by DeploymentId"))
                {
                    counts[new DeploymentId(row.Get<int>("DeploymentId"))] = new DeploymentComputerCounts(row.Get<int>("Count"), row.Get<int>("Failed"), row.Get<int>("Successful"));
                }

                rows = database.Query("select DeploymentId, Status from Deployments order by DeploymentId");
            }

            var finished = false;
            var known = AllDeployments.ToDictionary(item => item.Id);
            var all = new List<DeploymentViewModel>();
            foreach (var row in rows)
            {
                var id = new DeploymentId(row.Get<int>("DeploymentId"));
                var count = counts.TryGetValue(id, out var found) ? found : new DeploymentComputerCounts();
                known.TryGetValue(id, out var deployment);
                if (deployment == null || deployment.IsRunning || deployment.Status != row.Get<DeploymentStatus>("Status") || !deployment.ComputerCounts.Equals(count))
                {
                    var model = Deployment.Open(id);
                    if (model == null)
                    {
                        continue;
                    }

                    if (deployment == null)
                    {
                        deployment = new DeploymentViewModel(model, count);
                    }
                    else
                    {
                        finished |= !deployment.IsFinished && model.Status == DeploymentStatus.Finished;
                        deployment.Model = model;
                        deployment.ComputerCounts = count;
                        deployment.NotifyAllPropertiesChanged();
                    }
                }

                all.Add(deployment);
            }

            if (!all.SequenceEqual(AllDeployments))
            {
                AllDeployments.ResetWith(all);
            }

            if (finished)
            {
                DeploymentFinished?.Invoke();
            }
        }

        /// <summary>
        /// The saved deployment's view-model: the one Refresh read, or a new one for a deployment it has not.
        /// </summary>
        [CanBeNull]
        public static DeploymentViewModel Get([NotNull] DeploymentId id)
        {
            var deployment = AllDeployments.FirstOrDefault(item => item.Id == id);
            if (deployment != null)
            {
                return deployment;
            }

            var model = Deployment.Open(id);
            var computers = model?.Computers ?? new List<DeploymentComputer>();
            return model == null ? null : new DeploymentViewModel(model, new DeploymentComputerCounts(computers.Count, computers.Count(item => item.IsFailed), computers.Count(item => item.Stage == "Finished" && !item.IsFailed)));
        }

        /// <summary>
        /// Deletes the deployments with their computers and steps, and gives how many were deleted.
        /// </summary>
        [NotNull]
        public static Task<int> Delete([NotNull] IEnumerable<DeploymentId> ids)
        {
            var list = ids.ToList();
            return Task.Run(() =>
            {
                var count = 0;
                using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
                using (var transaction = database.BeginTransaction())
                {
                    foreach (var id in list)
                    {
                        database.Execute("delete from DeploymentComputerSteps where DeploymentComputerId in (select DeploymentComputerId from DeploymentComputers where DeploymentId = @0)", id);
                        database.Execute("delete from DeploymentComputers where DeploymentId = @0", id);
                        count += database.Execute("delete from Deployments where DeploymentId = @0", id);
                    }

                    transaction.Commit();
                }

                return count;
            });
        }

        /// <summary>
        /// Queues the new deployment for the service, with a computer for each target (a link's computers read now), and
        /// with a definition of its own when its copy mode or retry queue settings are not its package's.
        /// </summary>
        public void Save()
        {
            if (Packages.Package.Open(Model.PackageId) == null)
            {
                throw new PackageMissingException(Model.PackagePath);
            }

            if (CopyMode != AppliedCopyMode.UseField || !RetryQueueSettings.IsInherited)
            {
                Model.PackageDefinitionId = Assert.NotNull(PackageDefinition.Open(Model.PackageDefinitionId)).Copy(
                    CopyMode == AppliedCopyMode.UseField ? (Packages.CopyMode?)null : CopyMode == AppliedCopyMode.LocalCopy ? Packages.CopyMode.Pull : Packages.CopyMode.Push,
                    RetryQueueSettings.Model).PackageDefinitionId;
            }

            var targets = TargetLinks.Resolve(Model.Targets);
            Model.Targets.Clear();
            Model.Targets.AddRange(targets);
            Model.DeployConsole = Environment.MachineName;
            Model.DeployConsoleUser = User.Current.ID;
            Model.Save();
            AllDeployments.Add(this);
            NotifyAllPropertiesChanged();
            Refresh();
        }

        /// <summary>
        /// Aborts the deployment. A queued one finishes at once with its computers aborted; the service aborts the
        /// unfinished computers of a running one, which the console marks Aborting.
        /// </summary>
        public void Abort()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            using (var transaction = database.BeginTransaction())
            {
                database.Execute("update DeploymentComputers set Stage = 'Aborting' where DeploymentId = @0 and Stage != 'Finished' and (select Status from Deployments where DeploymentId = @0) = 'Running'", Id);
                if (database.Execute("update Deployments set Status = 'Finished', Finished = @1 where DeploymentId = @0 and Status = 'Queued'", Id, DateTime.Now) > 0)
                {
                    transaction.Commit();
                    Assert.NotNull(Deployment.Open(Assert.NotNull(Id))).Computers.ForEach(DeploymentComputerDataManager.Current.Abort);
                }
                else
                {
                    transaction.Commit();
                }
            }

            Refresh();
        }
    }

    public sealed partial class DeploymentViewModel
    {
        /// <summary>
        /// The events that the console's windows handle for the deployments.
        /// </summary>
        public static class CommandHandlers
        {
            /// <summary>
            /// Published with a new deployment to show in the deployment window before it is started.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<DeploymentViewModel> OnPromptToStart { get; } = new NotifyPublisher<DeploymentViewModel>();

            /// <summary>
            /// Published to show the page of a deployment's package.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<DeploymentViewModel> OnGotoPage { get; } = new NotifyPublisher<DeploymentViewModel>();

            /// <summary>
            /// Published to show the schedule of a deployment on its package's page.
            /// </summary>
            [NotNull]
            public static NotifyPublisher<DeploymentViewModel> OnGotoSchedulePage { get; } = new NotifyPublisher<DeploymentViewModel>();
        }
    }

    /// <summary>
    /// The commands of a deployment's links.
    /// </summary>
    public sealed class DeploymentCommandSet
    {
        public DeploymentCommandSet([NotNull] DeploymentViewModel deployment)
        {
            GotoPage = new ViewModelCommand(() => DeploymentViewModel.CommandHandlers.OnGotoPage.Publish(deployment));
        }

        [NotNull]
        public ViewModelCommand GotoPage { get; }
    }

    /// <summary>
    /// How many computers a deployment has, and how many of them failed or succeeded.
    /// </summary>
    public sealed class DeploymentComputerCounts
    {
        public DeploymentComputerCounts(int count = 0, int failed = 0, int successful = 0)
        {
            Count = count;
            Failed = failed;
            Successful = successful;
        }

        public int Count { get; }

        public int Failed { get; }

        public int Successful { get; }

        public int Running => Count - Failed - Successful;

        public override bool Equals(object obj) => obj is DeploymentComputerCounts other && other.Count == Count && other.Failed == Failed && other.Successful == Successful;

        public override int GetHashCode() => Count ^ (Failed << 10) ^ (Successful << 20);
    }
}

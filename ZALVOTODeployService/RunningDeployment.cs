namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using QuabeNix.Authentication;
    using QuabeNix.Data;
    using QuabeNix.Diagnostics;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// A deployment while the service runs it: a RunningDeploymentComputer a target, whose status is written
    /// back to the database as it changes.
    /// </summary>
    internal sealed class RunningDeployment
    {
        private readonly List<RunningDeploymentComputer> _computers = new List<RunningDeploymentComputer>();

        /// <summary>
        /// The computers that the service's deployments have started, until they end.
        /// </summary>
        private static readonly List<RunningDeploymentComputer> RunningComputers = new List<RunningDeploymentComputer>();

        private RunningDeployment([NotNull] Deployment deployment)
        {
            Deployment = deployment;
            Package = PackageDefinition.Open(deployment.PackageDefinitionId);
            if (Package == null)
            {
                throw new InvalidOperationException("Package definition not found: " + deployment.PackageDefinitionId);
            }

            Credentials = (deployment.UserName.IsEmpty() ? null : Credentials.Open(deployment.UserName)) ?? Credentials.OpenDefault();
            var schedule = deployment.ScheduleId == null ? null : Schedule.Open(deployment.ScheduleId);
            foreach (var computer in deployment.Computers)
            {
                var scheduleComputer = schedule?.Computers.FirstOrDefault(item => item.Name.EqualsIgnoreCase(computer.Name));
                _computers.Add(new RunningDeploymentComputer(this, new TargetPackageComputer(computer.Name) { StartStep = computer.StartStep, StartStepNumber = computer.StartStepNumber }, scheduleComputer) { RowId = computer.RowId });
            }
        }

        [NotNull]
        internal Deployment Deployment { get; }

        [NotNull]
        internal PackageDefinition Package { get; }

        [NotNull]
        internal Credentials Credentials { get; }

        internal DateTime StartTime { get; private set; }

        [NotNull]
        internal IEnumerable<RunningDeploymentComputer> Computers
        {
            get { return _computers; }
        }

        /// <summary>
        /// Marks the queued deployment running and prepares its computers' runners.
        /// </summary>
        [NotNull]
        internal static RunningDeployment Start([NotNull] DeploymentId id)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("update Deployments set Status = 'Running', Started = @1 where DeploymentId = @0", id, DateTime.Now);
            }

            return new RunningDeployment(Assert.NotNull(Deployment.Open(id))) { StartTime = DateTime.Now };
        }

        internal static void Finish([NotNull] DeploymentId id)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("update Deployments set Status = 'Finished', Finished = @1 where DeploymentId = @0", id, DateTime.Now);
            }
        }

        /// <summary>
        /// Runs every computer, as many at once as the limits allow, writes their status while they run, then
        /// finishes the deployment and sends its notification.
        /// </summary>
        internal void Run()
        {
            try
            {
                var waiting = new List<RunningDeploymentComputer>(_computers);
                bool isAlive;
                do
                {
                    var aborted = GetAbortedComputers();
                    Deployment.Computers.Where(item => aborted.Contains(item.RowId) && waiting.Any(computer => computer.RowId == item.RowId)).ToList().ForEach(DeploymentComputerDataManager.Current.Abort);
                    _computers.RemoveAll(item => aborted.Contains(item.RowId) && waiting.Contains(item));
                    waiting.RemoveAll(item => aborted.Contains(item.RowId));
                    _computers.Where(item => item.IsAlive && aborted.Contains(item.RowId)).ToList().ForEach(item => item.Abort());
                    StartWaiting(waiting);

                    isAlive = _computers.Any(item => item.IsAlive);
                    foreach (var computer in _computers.Where(item => !waiting.Contains(item)))
                    {
                        computer.UpdateStatus();
                        if (computer.IsChanged)
                        {
                            Write(computer);
                        }
                    }

                    if (isAlive)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(1d));
                    }
                }
                while (isAlive);
            }
            catch (Exception exception)
            {
                Log.Current.Error(exception);
            }

            Finish(Deployment.Id);
            UpdateRetryQueue();
            Notification.SendNotification(this);
        }

        /// <summary>
        /// Starts waiting computers, in their order, while this deployment and the service in all run fewer than
        /// the most computers they deploy to at once (Performance.MaxComputersPerDeployment, MaxComputersPerServer).
        /// </summary>
        private void StartWaiting([NotNull] List<RunningDeploymentComputer> waiting)
        {
            lock (RunningComputers)
            {
                RunningComputers.RemoveAll(item => !item.IsAlive);
                while (waiting.Count > 0
                    && RunningComputers.Count(_computers.Contains) < PerformanceSettings.Current.MaxComputersPerDeployment.Value
                    && RunningComputers.Count < PerformanceSettings.Current.MaxComputersPerServer.Value)
                {
                    RunningComputers.Add(waiting[0]);
                    waiting[0].Start();
                    waiting.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// The rows of the computers that the console has asked to abort (their stage is Aborting).
        /// </summary>
        [NotNull]
        private HashSet<int> GetAbortedComputers()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return new HashSet<int>(database.Query("select DeploymentComputerId from DeploymentComputers where DeploymentId = @0 and Stage = 'Aborting'", Deployment.Id)
                    .Select(row => row.Get<int>("DeploymentComputerId")));
            }
        }

        /// <summary>
        /// Puts the computers that were offline into the package's retry queue, when retries are enabled (by the
        /// deployment's definition, else the preferences), and takes the others out of it.
        /// </summary>
        private void UpdateRetryQueue()
        {
            var packageId = new PackageId(Deployment.PackageId);
            var retry = Package.RetryQueueSettings;
            foreach (var computer in Assert.NotNull(Deployment.Open(Deployment.Id)).Computers)
            {
                if (computer.Error.TypeName == typeof(OfflinePolicyException).Name && (retry?.IsRetryEnabled ?? OfflineSettings.Current.IsRetryEnabled.Value))
                {
                    RetryQueueComputer.Enqueue(computer.Name, packageId, Deployment.Id, retry?.RetryMaxTries);
                }
                else
                {
                    RetryQueueComputer.Remove(computer.Name, packageId);
                }
            }
        }

        private static void Write([NotNull] RunningDeploymentComputer computer)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            using (var transaction = database.BeginTransaction())
            {
                database.Execute(
                    "update DeploymentComputers set Stage = case when Stage = 'Aborting' and @1 != 'Finished' then Stage else @1 end, Error = @2, Started = @3, Ended = @4 where DeploymentComputerId = @0",
                    computer.RowId, computer.Stage, computer.Error, computer.Started, computer.Finished);
                foreach (var step in computer.Steps)
                {
                    database.Execute(
                        "insert or replace into DeploymentComputerSteps (DeploymentComputerId, Number, Title, ReturnCode, Output, Error, Started, Finished) values (@0, @1, @2, @3, @4, @5, @6, @7)",
                        computer.RowId, step.Number, step.Title, step.ReturnCode, step.Output, step.Error, step.Started, step.Finished);
                }

                transaction.Commit();
            }
        }
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using QuabeNix.Containers;

    /// <summary>
    /// A computer of the retry queue, for one package.
    /// </summary>
    public sealed class RetryQueuePackageViewModel : NotifyObject
    {
        private RetryQueuePackageViewModel([NotNull] RetryQueueComputer model)
        {
            RetryQueueComputerViewModel = new RetryQueueComputerViewModel(model);
        }

        /// <summary>
        /// The retry queue as the last Refresh read it.
        /// </summary>
        [NotNull]
        public static NotifyCollection<RetryQueuePackageViewModel> AllPackages { get; } = new NotifyCollection<RetryQueuePackageViewModel>();

        [NotNull]
        public RetryQueueComputerViewModel RetryQueueComputerViewModel { get; }

        public int Id => RetryQueueComputerViewModel.Model.RowId;

        [NotNull]
        public PackageId PackageId => RetryQueueComputerViewModel.Model.PackageId;

        public int MaxTries => RetryQueueComputerViewModel.Model.MaxTries;

        public int RemainingTries => Math.Max(0, MaxTries - RetryQueueComputerViewModel.Model.Tries);

        public DateTime? NextTry => RetryQueueComputerViewModel.Model.NextTry;

        public static void Refresh()
        {
            var models = RetryQueueComputer.OpenAll();
            if (!models.Select(item => Tuple.Create(item.RowId, item.LastTry, item.Tries)).SequenceEqual(AllPackages.Select(item => Tuple.Create(item.Id, item.RetryQueueComputerViewModel.Model.LastTry, item.RetryQueueComputerViewModel.Model.Tries))))
            {
                AllPackages.ResetWith(models.Select(item => new RetryQueuePackageViewModel(item)).ToList());
                PackageViewModel.AllPackages.ForEach(package => package.NotifyRetryQueuePackagesChanged());
            }
        }
    }

    public sealed class RetryQueueComputerViewModel : NotifyObject
    {
        public RetryQueueComputerViewModel([NotNull] RetryQueueComputer model)
        {
            Model = model;
        }

        [NotNull]
        public RetryQueueComputer Model { get; }

        [NotNull]
        public string Name => Model.Name;
    }

    /// <summary>
    /// Reads and writes the retry queue.
    /// </summary>
    public sealed class RetryQueueComputerClient
    {
        [NotNull]
        public static RetryQueueComputerClient Current { get; } = new RetryQueueComputerClient();

        /// <summary>
        /// The deployments that last tried the queued computers of those packages, which the queue still needs.
        /// </summary>
        [NotNull]
        public Task<List<DeploymentId>> GetLastDeploymentId([NotNull] IEnumerable<Tuple<PackageId, string>> computers)
        {
            var list = computers.ToList();
            return Task.Run(() => RetryQueueComputer.OpenAll()
                .Where(item => list.Any(computer => computer.Item1 == item.PackageId && computer.Item2.EqualsIgnoreCase(item.Name)))
                .Select(item => item.DeploymentId)
                .ToList());
        }

        /// <summary>
        /// Saves the computer's last try, which sets its next one.
        /// </summary>
        public void Save([NotNull] RetryQueueComputer computer)
        {
            computer.Save();
            RetryQueuePackageViewModel.Refresh();
        }
    }
}

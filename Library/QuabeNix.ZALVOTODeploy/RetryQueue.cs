namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// What the service does with computers that a deployment found offline: whether it tries them again, how
    /// often and how many times.
    /// </summary>
    public sealed class OfflineSettings
    {
        [NotNull]
        public static OfflineSettings Current { get; } = new OfflineSettings();

        [NotNull]
        public DatabaseSetting<bool> IsRetryEnabled { get; } = new DatabaseSetting<bool>("Offline.RetryEnabled", true);

        [NotNull]
        public DatabaseSetting<int> RetryMaxTries { get; } = new DatabaseSetting<int>("Offline.RetryMaxTries", 10);

        [NotNull]
        public DatabaseSetting<int> RetryIntervalMinutes { get; } = new DatabaseSetting<int>("Offline.RetryIntervalMinutes", 60);

        public TimeSpan RetryInterval => TimeSpan.FromMinutes(RetryIntervalMinutes.Value);
    }

    /// <summary>
    /// A computer waiting in the retry queue for a package: the deployment that last tried it, when, and how many
    /// tries it has had.
    /// </summary>
    public sealed class RetryQueueComputer
    {
        internal RetryQueueComputer()
        {
        }

        public int RowId { get; internal set; }

        [NotNull]
        public string Name { get; internal set; }

        [NotNull]
        public PackageId PackageId { get; internal set; }

        [NotNull]
        public DeploymentId DeploymentId { get; internal set; }

        public DateTime LastTry { get; set; }

        public int Tries { get; internal set; }

        public int MaxTries { get; internal set; }

        public DateTime NextTry => LastTry + OfflineSettings.Current.RetryInterval;

        [NotNull]
        public static List<RetryQueueComputer> OpenAll()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query("select * from RetryQueueComputers order by RetryQueueComputerId").Select(row => new RetryQueueComputer
                    {
                        RowId = row.Get<int>("RetryQueueComputerId"),
                        Name = row.Get<string>("Name"),
                        PackageId = new PackageId(row.Get<int>("PackageId")),
                        DeploymentId = new DeploymentId(row.Get<int>("DeploymentId")),
                        LastTry = row.Get<DateTime>("LastTry"),
                        Tries = row.Get<int>("Tries"),
                        MaxTries = row.Get<int>("MaxTries"),
                    }).ToList();
            }
        }

        /// <summary>
        /// Records a try of the computer for the package that found it offline; the first puts it in the queue, for
        /// the tries given or else the preferences'.
        /// </summary>
        public static void Enqueue([NotNull] string name, [NotNull] PackageId packageId, [NotNull] DeploymentId deploymentId, int? maxTries = null)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                if (database.Execute("update RetryQueueComputers set DeploymentId = @2, LastTry = @3, Tries = Tries + 1 where Name = @0 and PackageId = @1", name, packageId, deploymentId, DateTime.Now) == 0)
                {
                    database.Execute(
                        "insert into RetryQueueComputers (Name, PackageId, DeploymentId, LastTry, Tries, MaxTries) values (@0, @1, @2, @3, 1, @4)",
                        name, packageId, deploymentId, DateTime.Now, maxTries ?? OfflineSettings.Current.RetryMaxTries.Value);
                }
            }
        }

        /// <summary>
        /// Takes the computer out of the package's queue, as when a deployment reached it.
        /// </summary>
        public static void Remove([NotNull] string name, [NotNull] PackageId packageId)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("delete from RetryQueueComputers where Name = @0 and PackageId = @1", name, packageId);
            }
        }

        public void Save()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("update RetryQueueComputers set LastTry = @1 where RetryQueueComputerId = @0", RowId, LastTry);
            }
        }

        /// <summary>
        /// Tries again the computers whose next try is due: a new deployment of the package to each, or, after its
        /// last try, takes it out of the queue.
        /// </summary>
        public static void RetryDue()
        {
            foreach (var computer in OpenAll().Where(item => item.NextTry <= DateTime.Now))
            {
                var package = Package.Open(computer.PackageId.Value);
                if (package == null || computer.Tries >= computer.MaxTries)
                {
                    Remove(computer.Name, computer.PackageId);
                    continue;
                }

                var deployment = Deployment.Create(package);
                deployment.UserName = Deployment.Open(computer.DeploymentId)?.UserName;
                deployment.Targets.Add(new TargetComputer(computer.Name));
                deployment.Save();
                using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
                {
                    database.Execute("update RetryQueueComputers set DeploymentId = @1, LastTry = @2 where RetryQueueComputerId = @0", computer.RowId, deployment.Id, DateTime.Now);
                }
            }
        }
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// Whether a package's or deployment's offline computers go to the retry queue, and for how many tries; an
    /// inherited one takes the preferences' (OfflineSettings).
    /// </summary>
    public sealed class RetryQueueSettings
    {
        public bool IsInherited { get; set; } = true;

        public bool IsRetryEnabled { get; set; }

        public int RetryMaxTries { get; set; }
    }

    /// <summary>
    /// How a package's or deployment's computers are checked for being offline: by ping, and woken by Wake-on-LAN;
    /// an inherited one takes the preferences' (DeploymentSettings.OfflinePolicy).
    /// </summary>
    public sealed class OfflineStatus
    {
        public bool IsInherited { get; set; } = true;

        public bool UsePing { get; set; }

        public bool TryWol { get; set; }
    }
}

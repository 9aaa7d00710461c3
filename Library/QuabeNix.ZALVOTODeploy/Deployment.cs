namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;
    using QuabeNix.Diagnostics;
    using QuabeNix.Remote.Agent;
    using QuabeNix.ZALVOTODeploy.Packages;

    public enum DeploymentStatus
    {
        Queued,
        Running,
        Finished,
    }

    /// <summary>
    /// One deployment of a package to computers. A new one is queued when saved; the service runs it.
    /// </summary>
    public sealed class Deployment
    {
        internal Deployment()
        {
        }

        [CanBeNull]
        public DeploymentId Id { get; internal set; }

        public int PackageId { get; internal set; }

        /// <summary>
        /// The definition the service runs: the package's, or the deployment's own when its options differ.
        /// </summary>
        public int PackageDefinitionId { get; set; }

        [NotNull]
        public string PackagePath { get; internal set; }

        [CanBeNull]
        public ScheduleId ScheduleId { get; set; }

        /// <summary>
        /// The ZALVOTO Inventory scan profile that scans the computers after the deployment, if any.
        /// </summary>
        public int? InventoryScanProfileId { get; set; }

        /// <summary>
        /// When the deployment was put ahead of the other queued ones.
        /// </summary>
        public DateTime? Prioritized { get; internal set; }

        /// <summary>
        /// The credentials' user name; empty for the default credentials.
        /// </summary>
        [CanBeNull]
        public string UserName { get; set; }

        public bool? RunAsLocalSystem { get; set; }

        public DeploymentStatus Status { get; internal set; }

        public bool IsRunning => Status != DeploymentStatus.Finished;

        /// <summary>
        /// The computer whose console started the deployment, and its user; none for the service's own.
        /// </summary>
        [CanBeNull]
        public string DeployConsole { get; set; }

        [CanBeNull]
        public string DeployConsoleUser { get; set; }

        public DateTime Created { get; internal set; }

        public DateTime? Started { get; internal set; }

        public DateTime? Finished { get; internal set; }

        /// <summary>
        /// The computers a new deployment is for.
        /// </summary>
        [NotNull]
        public List<TargetComputer> Targets { get; } = new List<TargetComputer>();

        /// <summary>
        /// The computers of a saved deployment, with their results.
        /// </summary>
        [NotNull]
        public List<DeploymentComputer> Computers { get; } = new List<DeploymentComputer>();

        [CanBeNull]
        public static Deployment Open([NotNull] DeploymentId id)
        {
            return DeploymentDataManager.Current.Open(id);
        }

        [NotNull]
        public static IEnumerable<Deployment> OpenAllForSchedule([NotNull] ScheduleId scheduleId)
        {
            return GetIds("ScheduleId", scheduleId).Select(Open).ToList();
        }

        [NotNull]
        public static List<DeploymentId> GetIdsByStatus(DeploymentStatus status)
        {
            return GetIds("Status", status);
        }

        /// <summary>
        /// A new deployment of each of the schedule's packages that exists, in the schedule's order, to the
        /// schedule's computers.
        /// </summary>
        [NotNull]
        public static List<Deployment> Create([NotNull] Schedule schedule)
        {
            return schedule.PackageIds.Select(Package.Open).Where(package => package != null).Select(package =>
                {
                    var deployment = Create(package);
                    deployment.ScheduleId = schedule.ScheduleId;
                    deployment.Targets.AddRange(schedule.Computers.Select(item => new TargetComputer(item.Name)));
                    return deployment;
                }).ToList();
        }

        /// <summary>
        /// A new deployment of the package, to the targets that are added to it.
        /// </summary>
        [NotNull]
        public static Deployment Create([NotNull] Package package)
        {
            return new Deployment
                {
                    PackageId = package.PackageId,
                    PackageDefinitionId = package.PackageDefinitionId,
                    PackagePath = package.Path,
                };
        }

        /// <summary>
        /// Saves a new deployment, queued, with a computer for each target.
        /// </summary>
        public void Save()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            using (var transaction = database.BeginTransaction())
            {
                Created = DateTime.Now;
                Status = DeploymentStatus.Queued;
                database.Execute(
                    "insert into Deployments (PackageId, PackageDefinitionId, PackagePath, ScheduleId, UserName, RunAsLocalSystem, Status, Created, DeployConsole, DeployConsoleUser, InventoryScanProfileId) values (@0, @1, @2, @3, @4, @5, @6, @7, @8, @9, @10)",
                    PackageId, PackageDefinitionId, PackagePath, ScheduleId, UserName, RunAsLocalSystem, Status, Created, DeployConsole, DeployConsoleUser, InventoryScanProfileId);
                Id = new DeploymentId(Convert.ToInt32(database.ExecuteScalar("select last_insert_rowid()")));
                foreach (var target in Targets)
                {
                    database.Execute("insert into DeploymentComputers (DeploymentId, Name, Stage, StartStep, StartStepNumber) values (@0, @1, 'Queued', @2, @3)", Id, target.Name, (target as TargetPackageComputer)?.StartStep, (target as TargetPackageComputer)?.StartStepNumber);
                }

                transaction.Commit();
            }
        }

        private static List<DeploymentId> GetIds(string column, object value)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query("select DeploymentId from Deployments where " + column + " = @0 order by Prioritized is null, Prioritized, DeploymentId", value).Select(row => new DeploymentId(row.Get<int>("DeploymentId"))).ToList();
            }
        }
    }

    /// <summary>
    /// A computer to deploy to.
    /// </summary>
    public class TargetComputer
    {
        public TargetComputer([NotNull] string name)
        {
            Name = name;
        }

        [NotNull]
        public string Name { get; }

        public override bool Equals(object obj) => obj is TargetComputer other && other.GetType() == GetType() && other.Name.EqualsIgnoreCase(Name);

        public override int GetHashCode() => Name.ToUpperInvariant().GetHashCode();
    }

    /// <summary>
    /// A computer to deploy a package to, from a chosen step of the package onwards.
    /// </summary>
    public sealed class TargetPackageComputer : TargetComputer
    {
        public TargetPackageComputer([NotNull] string name)
            : base(name)
        {
        }

        [CanBeNull]
        public PackageId PackageId { get; set; }

        /// <summary>
        /// The step to start at; none starts at the first.
        /// </summary>
        [CanBeNull]
        public PackageStepId StartStep { get; set; }

        /// <summary>
        /// The step to start at inside the package that StartStep nests, numbered as the runner numbers steps (2.1);
        /// none starts at StartStep.
        /// </summary>
        [CanBeNull]
        public string StartStepNumber { get; set; }

        /// <summary>
        /// The group of computers that the target stands for, read when the targets are saved; none for a computer.
        /// </summary>
        [CanBeNull]
        public TargetLink Link { get; set; }
    }

    /// <summary>
    /// A group of computers kept elsewhere that a target links to: an Active Directory container (Id its LDAP path, none
    /// for the whole domain), a ZALVOTO Inventory collection, a Spiceworks group or a target list (Id its number).
    /// </summary>
    public sealed class TargetLink
    {
        public TargetLink(TargetLinkKind kind, [CanBeNull] string id, [NotNull] string name)
        {
            Kind = kind;
            Id = id;
            Name = name;
        }

        public TargetLinkKind Kind { get; }

        [CanBeNull]
        public string Id { get; }

        [NotNull]
        public string Name { get; }
    }

    public enum TargetLinkKind
    {
        ActiveDirectory,
        ZALVOTOInventory,
        Spiceworks,
        TargetList,
    }

    /// <summary>
    /// A computer of a saved deployment: how far it got and the error it ended with.
    /// </summary>
    public sealed class DeploymentComputer
    {
        internal DeploymentComputer()
        {
        }

        public int RowId { get; internal set; }

        [NotNull]
        public string Name { get; internal set; }

        [NotNull]
        public string Stage { get; internal set; }

        [NotNull]
        public Error Error { get; internal set; }

        public DateTime? Started { get; internal set; }

        public DateTime? Ended { get; internal set; }

        /// <summary>
        /// The step of the package the computer starts at; none starts at the first.
        /// </summary>
        [CanBeNull]
        public PackageStepId StartStep { get; internal set; }

        /// <summary>
        /// The nested package's step the computer starts at (TargetPackageComputer.StartStepNumber).
        /// </summary>
        [CanBeNull]
        public string StartStepNumber { get; internal set; }

        /// <summary>
        /// The steps the computer ran, with their results.
        /// </summary>
        [NotNull]
        public List<DeploymentComputerStep> Steps { get; } = new List<DeploymentComputerStep>();

        public bool IsFailed
        {
            get { return !Error.IsEmpty; }
        }
    }

    /// <summary>
    /// A step that a computer of a deployment ran, and its result.
    /// </summary>
    public sealed class DeploymentComputerStep
    {
        internal DeploymentComputerStep()
        {
        }

        [NotNull]
        public string Number { get; internal set; }

        [CanBeNull]
        public string Title { get; internal set; }

        public int? ReturnCode { get; internal set; }

        [CanBeNull]
        public string Output { get; internal set; }

        [NotNull]
        public Error Error { get; internal set; }

        public DateTime? Started { get; internal set; }

        public DateTime? Finished { get; internal set; }
    }

    public sealed class DeploymentDataManager
    {
        private static readonly DeploymentDataManager _current = new DeploymentDataManager();

        [NotNull]
        public static DeploymentDataManager Current
        {
            get { return _current; }
        }

        [CanBeNull]
        public Deployment Open([NotNull] DeploymentId id)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                var row = database.Query("select * from Deployments where DeploymentId = @0", id).FirstOrDefault();
                if (row == null)
                {
                    return null;
                }

                var scheduleId = row.Get<int?>("ScheduleId");
                var deployment = new Deployment
                    {
                        Id = id,
                        PackageId = row.Get<int>("PackageId"),
                        PackageDefinitionId = row.Get<int>("PackageDefinitionId"),
                        PackagePath = row.Get<string>("PackagePath"),
                        ScheduleId = scheduleId == null ? null : new ScheduleId(scheduleId.Value),
                        UserName = row.Get<string>("UserName"),
                        RunAsLocalSystem = row.Get<bool?>("RunAsLocalSystem"),
                        Status = row.Get<DeploymentStatus>("Status"),
                        Created = row.Get<DateTime>("Created"),
                        Started = row.Get<DateTime?>("Started"),
                        Finished = row.Get<DateTime?>("Finished"),
                        Prioritized = row.Get<DateTime?>("Prioritized"),
                        DeployConsole = row.Get<string>("DeployConsole"),
                        DeployConsoleUser = row.Get<string>("DeployConsoleUser"),
                        InventoryScanProfileId = row.Get<int?>("InventoryScanProfileId"),
                    };
                deployment.Computers.AddRange(database.Query("select * from DeploymentComputers where DeploymentId = @0 order by DeploymentComputerId", id).Select(item => new DeploymentComputer
                    {
                        RowId = item.Get<int>("DeploymentComputerId"),
                        Name = item.Get<string>("Name"),
                        Stage = item.Get<string>("Stage"),
                        Error = Error.Deserialize(item.Get<string>("Error")),
                        Started = item.Get<DateTime?>("Started"),
                        Ended = item.Get<DateTime?>("Ended"),
                        StartStep = item.Get<int?>("StartStep") == null ? null : new PackageStepId(item.Get<int>("StartStep")),
                        StartStepNumber = item.Get<string>("StartStepNumber"),
                    }));
                foreach (var computer in deployment.Computers)
                {
                    computer.Steps.AddRange(database.Query("select * from DeploymentComputerSteps where DeploymentComputerId = @0 order by rowid", computer.RowId).Select(item => new DeploymentComputerStep
                        {
                            Number = item.Get<string>("Number"),
                            Title = item.Get<string>("Title"),
                            ReturnCode = item.Get<int?>("ReturnCode"),
                            Output = item.Get<string>("Output"),
                            Error = Error.Deserialize(item.Get<string>("Error")),
                            Started = item.Get<DateTime?>("Started"),
                            Finished = item.Get<DateTime?>("Finished"),
                        }));
                }

                return deployment;
            }
        }
    }

    public sealed class DeploymentComputerDataManager
    {
        private static readonly DeploymentComputerDataManager _current = new DeploymentComputerDataManager();

        [NotNull]
        public static DeploymentComputerDataManager Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Ends an unfinished computer of a deployment as aborted.
        /// </summary>
        public void Abort([NotNull] DeploymentComputer computer)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute(
                    "update DeploymentComputers set Stage = 'Finished', Error = @1, Ended = @2, Started = coalesce(Started, @2) where DeploymentComputerId = @0 and Stage != 'Finished'",
                    computer.RowId, Error.Create(new AbortedException()), DateTime.Now);
            }
        }
    }

    namespace Packages
    {
        /// <summary>
        /// A deployment's package no longer exists.
        /// </summary>
        public sealed class PackageMissingException : Exception
        {
            public PackageMissingException([NotNull] string packagePath)
                : base("The package does not exist anymore: " + packagePath)
            {
            }
        }
    }
}

namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;

    public enum CopyMode
    {
        Push,
        Pull,
    }

    /// <summary>
    /// What a package deploys: its steps and how they run. A setting it leaves empty takes the default of
    /// the deployment settings.
    /// </summary>
    public sealed class PackageDefinition
    {
        private PackageDefinition()
        {
        }

        public int PackageDefinitionId { get; private set; }

        public int? Timeout { get; private set; }

        public CopyMode? CopyMode { get; private set; }

        /// <summary>
        /// The package's own offline settings; null while it takes the preferences'.
        /// </summary>
        [CanBeNull]
        public OfflineStatus OfflineStatus { get; private set; }

        /// <summary>
        /// The definition's own retry queue settings; null while it takes the preferences'.
        /// </summary>
        [CanBeNull]
        public RetryQueueSettings RetryQueueSettings { get; private set; }

        /// <summary>
        /// Minutes a step may run.
        /// </summary>
        public int EffectiveTimeout
        {
            get { return Timeout ?? DeploymentSettings.Current.DefaultTimeout.Value; }
        }

        public CopyMode EffectiveCopyMode
        {
            get { return CopyMode ?? DeploymentSettings.Current.DefaultCopyMode.Value; }
        }

        [NotNull]
        public List<PackageStep> Steps { get; } = new List<PackageStep>();

        [CanBeNull]
        public static PackageDefinition Open(int packageDefinitionId)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                var row = database.Query("select * from PackageDefinitions where PackageDefinitionId = @0", packageDefinitionId).FirstOrDefault();
                if (row == null)
                {
                    return null;
                }

                var definition = new PackageDefinition
                    {
                        PackageDefinitionId = packageDefinitionId,
                        Timeout = row.Get<int?>("Timeout"),
                        CopyMode = row.Get<CopyMode?>("CopyMode"),
                        OfflineStatus = row.Get<bool?>("OfflineUsePing") == null ? null : new OfflineStatus { IsInherited = false, UsePing = row.Get<bool>("OfflineUsePing"), TryWol = row.Get<bool>("OfflineTryWol") },
                        RetryQueueSettings = row.Get<bool?>("RetryEnabled") == null ? null : new RetryQueueSettings { IsInherited = false, IsRetryEnabled = row.Get<bool>("RetryEnabled"), RetryMaxTries = row.Get<int>("RetryMaxTries") },
                    };
                definition.Steps.AddRange(database.Query("select * from PackageSteps where PackageDefinitionId = @0 order by StepNumber", packageDefinitionId).Select(PackageStep.Load));
                return definition;
            }
        }

        /// <summary>
        /// The step of the definition that a deployment's step results number, as 2 or 2.1 (a nested package's step
        /// starts at its first number).
        /// </summary>
        [CanBeNull]
        public static PackageStepId GetStepId(int packageDefinitionId, [NotNull] string number)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                var stepNumber = database.ExecuteScalar("select StepNumber from PackageSteps where PackageDefinitionId = @0 and StepNumber = @1", packageDefinitionId, number.Split('.')[0]);
                return stepNumber == null ? null : new PackageStepId(Convert.ToInt32(stepNumber));
            }
        }

        /// <summary>
        /// Writes the definition's options (empty ones take the deployment settings' defaults) and offline settings.
        /// </summary>
        public void SaveOptions(int? timeout, CopyMode? copyMode, bool? runAsLocalSystem, [CanBeNull] OfflineStatus offlineStatus)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute(
                    "update PackageDefinitions set Timeout = @1, CopyMode = @2, RunAsLocalSystem = @3, OfflineUsePing = @4, OfflineTryWol = @5 where PackageDefinitionId = @0",
                    PackageDefinitionId, timeout, copyMode?.ToString(), runAsLocalSystem, offlineStatus?.UsePing, offlineStatus?.TryWol);
            }

            Timeout = timeout;
            CopyMode = copyMode;
            OfflineStatus = offlineStatus;
        }

        /// <summary>
        /// A new definition of the same steps and options, a deployment's own, that takes the copy mode given and the
        /// retry queue settings given unless they are inherited.
        /// </summary>
        [NotNull]
        public PackageDefinition Copy(CopyMode? copyMode, [NotNull] RetryQueueSettings retryQueueSettings)
        {
            int id;
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute(
                    "insert into PackageDefinitions (Timeout, CopyMode, RunAsLocalSystem, OfflineUsePing, OfflineTryWol, RetryEnabled, RetryMaxTries) select Timeout, coalesce(@1, CopyMode), RunAsLocalSystem, OfflineUsePing, OfflineTryWol, coalesce(@2, RetryEnabled), coalesce(@3, RetryMaxTries) from PackageDefinitions where PackageDefinitionId = @0",
                    PackageDefinitionId, copyMode?.ToString(), retryQueueSettings.IsInherited ? (bool?)null : retryQueueSettings.IsRetryEnabled, retryQueueSettings.IsInherited ? (int?)null : retryQueueSettings.RetryMaxTries);
                id = Convert.ToInt32(database.ExecuteScalar("select last_insert_rowid()"));
            }

            var copy = Assert.NotNull(Open(id));
            copy.Save(Steps);
            return copy;
        }

        public static bool? GetRunAsLocalSystem(int packageDefinitionId)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query("select RunAsLocalSystem from PackageDefinitions where PackageDefinitionId = @0", packageDefinitionId).Select(row => row.Get<bool?>("RunAsLocalSystem")).FirstOrDefault();
            }
        }

        /// <summary>
        /// Writes the definition's steps, numbered in their order, to PackageSteps, where the service reads them when it
        /// runs a deployment of the definition.
        /// </summary>
        public void Save([NotNull] IEnumerable<PackageStep> steps)
        {
            var list = steps.ToList();
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            using (var transaction = database.BeginTransaction())
            {
                database.Execute("delete from PackageSteps where PackageDefinitionId = @0", PackageDefinitionId);
                for (var i = 0; i < list.Count; i++)
                {
                    var step = list[i];
                    var columns = new List<KeyValuePair<string, object>>
                        {
                            new KeyValuePair<string, object>("PackageDefinitionId", PackageDefinitionId),
                            new KeyValuePair<string, object>("StepNumber", i + 1),
                            new KeyValuePair<string, object>("Type", step.Type),
                            new KeyValuePair<string, object>("Title", step.Title),
                            new KeyValuePair<string, object>("IsEnabled", step.IsEnabled),
                            new KeyValuePair<string, object>("ErrorMode", step.ErrorMode),
                            new KeyValuePair<string, object>("Conditions", step.Conditions.ToText()),
                            new KeyValuePair<string, object>("IsPreStep", step.IsPreStep),
                            new KeyValuePair<string, object>("IsPostStep", step.IsPostStep),
                        };
                    columns.AddRange(step.GetTypeColumns());
                    database.Execute(
                        "insert into PackageSteps ({0}) values ({1})".FormatWith(string.Join(", ", columns.Select(column => column.Key)), string.Join(", ", columns.Select((column, index) => "@" + index))),
                        columns.Select(column => column.Value).ToArray());
                }

                transaction.Commit();
            }

            Steps.Clear();
            Steps.AddRange(list);
        }
    }
}

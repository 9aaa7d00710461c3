namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// What the deployment history shows: the values each column must hold, the ranges of its counts and dates,
    /// and whether an empty value is kept or left out.
    /// </summary>
    public sealed class DeploymentHistoryFilter
    {
        [NotNull]
        public List<string> Statuses { get; } = new List<string>();

        [NotNull]
        public List<string> PackageNamesIn { get; } = new List<string>();

        [CanBeNull]
        public string PackageNameLike { get; set; }

        public DateTime? CreatedFrom { get; set; }

        public DateTime? CreatedTo { get; set; }

        [NotNull]
        public List<string> TargetCountIn { get; } = new List<string>();

        public long? TargetCountMin { get; set; }

        public long? TargetCountMax { get; set; }

        [NotNull]
        public List<string> FailedCountIn { get; } = new List<string>();

        public long? FailedCountMin { get; set; }

        public long? FailedCountMax { get; set; }

        [NotNull]
        public List<string> SuccessfulCountIn { get; } = new List<string>();

        public long? SuccessfulCountMin { get; set; }

        public long? SuccessfulCountMax { get; set; }

        [NotNull]
        public List<string> PrioritizedCountIn { get; } = new List<string>();

        public long? PrioritizedCountMin { get; set; }

        public long? PrioritizedCountMax { get; set; }

        [NotNull]
        public List<string> FoldersIn { get; } = new List<string>();

        public bool FoldersIncludeBlanks { get; set; }

        public bool FoldersExcludeBlanks { get; set; }

        [NotNull]
        public List<string> DeployConsolesIn { get; } = new List<string>();

        public bool DeployConsolesIncludeBlanks { get; set; }

        public bool DeployConsolesExcludeBlanks { get; set; }

        [NotNull]
        public List<string> DeployConsoleUsersIn { get; } = new List<string>();

        public bool DeployConsoleUsersIncludeBlanks { get; set; }

        public bool DeployConsoleUsersExcludeBlanks { get; set; }
    }
}

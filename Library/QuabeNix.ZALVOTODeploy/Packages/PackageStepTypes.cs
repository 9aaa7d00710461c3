namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System.Collections.Generic;
    using QuabeNix.Remote.Agent;
    using QuabeNix.ZALVOTODeploy.Integration;

    /// <summary>
    /// Shows a message to the users logged on to the target.
    /// </summary>
    public sealed class MessageStep : PackageStep
    {
        [NotNull]
        public string Message { get; set; } = string.Empty;

        public override IRunnerStep GetRunnerStep() => new MessageRunnerStep(this);

        public override string Type => "Message";

        internal override IEnumerable<KeyValuePair<string, object>> GetTypeColumns()
        {
            yield return new KeyValuePair<string, object>("Text", Message);
        }
    }

    /// <summary>
    /// Logs off the users of the target.
    /// </summary>
    public sealed class LogoffStep : PackageStep
    {
        public override IRunnerStep GetRunnerStep() => new LogoffRunnerStep(this);

        public override string Type => "Logoff";

        internal override IEnumerable<KeyValuePair<string, object>> GetTypeColumns()
        {
            yield break;
        }
    }

    /// <summary>
    /// Runs a PowerShell script on the target, with the additional files it uses beside it.
    /// </summary>
    public sealed class PowerShellStep : PackageStep
    {
        [NotNull]
        public string Script { get; set; } = string.Empty;

        /// <summary>
        /// The additional files, one a line.
        /// </summary>
        [NotNull]
        public string Files { get; set; } = string.Empty;

        public override IRunnerStep GetRunnerStep() => new PowerShellRunnerStep(this);

        public override string Type => "PowerShell";

        internal override IEnumerable<KeyValuePair<string, object>> GetTypeColumns()
        {
            yield return new KeyValuePair<string, object>("Text", Script);
            yield return new KeyValuePair<string, object>("Files", Files);
        }
    }

    /// <summary>
    /// Copies files to a folder of the target.
    /// </summary>
    public sealed class FileCopyStep : PackageStep
    {
        /// <summary>
        /// The files to copy, one a line.
        /// </summary>
        [NotNull]
        public string Files { get; set; } = string.Empty;

        /// <summary>
        /// The target's folder that the files are copied to.
        /// </summary>
        [NotNull]
        public string Destination { get; set; } = string.Empty;

        public override IRunnerStep GetRunnerStep() => new FileCopyRunnerStep(this);

        public override string Type => "FileCopy";

        internal override IEnumerable<KeyValuePair<string, object>> GetTypeColumns()
        {
            yield return new KeyValuePair<string, object>("Files", Files);
            yield return new KeyValuePair<string, object>("Destination", Destination);
        }
    }

    /// <summary>
    /// Has ZALVOTO Inventory scan the target.
    /// </summary>
    public sealed class ScanStep : PackageStep
    {
        public override IRunnerStep GetRunnerStep() => new ScanRunnerStep(this);

        public override string Type => "Scan";

        internal override IEnumerable<KeyValuePair<string, object>> GetTypeColumns()
        {
            yield break;
        }
    }

    /// <summary>
    /// Deploys another package: the runner runs that package's steps in its place.
    /// </summary>
    public sealed class NestedPackageStep : PackageStep
    {
        /// <summary>
        /// The package whose steps the step runs.
        /// </summary>
        public int NestedPackageId { get; set; }

        public override IRunnerStep GetRunnerStep() => new NestedPackageRunnerStep(this, new int[0]);

        public override string Type => "NestedPackage";

        internal override IEnumerable<KeyValuePair<string, object>> GetTypeColumns()
        {
            yield return new KeyValuePair<string, object>("NestedPackageId", NestedPackageId);
        }
    }
}

namespace QuabeNix.ZALVOTODeploy.Integration
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using QuabeNix.Remote.Agent;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// A step as the remote runner runs it: its command line run in the target's exec folder, where a return
    /// code other than 0 fails the step.
    /// </summary>
    public abstract class PackageRunnerStep : IRunnerStepRemote
    {
        [NotNull]
        private readonly PackageStep _step;

        protected PackageRunnerStep([NotNull] PackageStep step)
        {
            _step = step;
        }

        public string Title => _step.Title;

        public bool IsEnabled => _step.IsEnabled;

        public StepErrorMode ErrorMode => _step.ErrorMode;

        public abstract string CommandLine { get; }

        public bool CanRun(RemoteRunner runner) => _step.Conditions.CanRun(runner);

        public virtual void PrepareCopy(IFileCopy fileCopy)
        {
        }

        /// <summary>
        /// The files of a step's list, one a line, each expanded as ExpandFile does.
        /// </summary>
        [NotNull]
        protected static IEnumerable<string> GetFiles([NotNull] string files)
        {
            return files.SplitLines(true).Where(line => line.Length > 0).Select(ExpandFile);
        }

        /// <summary>
        /// The file with $(Repository) replaced by the repository's folder and its environment variables expanded.
        /// </summary>
        [NotNull]
        protected internal static string ExpandFile([NotNull] string file)
        {
            return Environment.ExpandEnvironmentVariables(file.Replace("$(Repository)", RepositorySettings.Current.ExpandedPath));
        }

        public virtual void Verify(RunnerStepStatus status)
        {
            if (status.ReturnCode != 0)
            {
                throw new RunnerException("{0} failed with return code {1}".FormatWith(_step.Type, status.ReturnCode));
            }
        }
    }

    /// <summary>
    /// Shows the message in every session of the target (msg.exe).
    /// </summary>
    public sealed class MessageRunnerStep : PackageRunnerStep
    {
        [NotNull]
        private readonly MessageStep _step;

        public MessageRunnerStep([NotNull] MessageStep step)
            : base(step)
        {
            _step = step;
        }

        public override string CommandLine => "msg.exe * " + _step.Message.SplitLines(true).JoinWith(" ");
    }

    /// <summary>
    /// Logs off the user of the target's console session (logoff.exe).
    /// </summary>
    public sealed class LogoffRunnerStep : PackageRunnerStep
    {
        public LogoffRunnerStep([NotNull] LogoffStep step)
            : base(step)
        {
        }

        public override string CommandLine => "logoff.exe console";
    }

    /// <summary>
    /// Writes the script to a .ps1 file in the exec folder, beside the additional files, and runs it there.
    /// </summary>
    public sealed class PowerShellRunnerStep : PackageRunnerStep
    {
        private const string ScriptFileName = "Script.ps1";

        [NotNull]
        private readonly PowerShellStep _step;

        public PowerShellRunnerStep([NotNull] PowerShellStep step)
            : base(step)
        {
            _step = step;
        }

        public override string CommandLine => "powershell.exe -NoProfile -NonInteractive -ExecutionPolicy Bypass -File \"{0}\"".FormatWith(ScriptFileName);

        public override void PrepareCopy(IFileCopy fileCopy)
        {
            var script = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ps1");
            File.WriteAllText(script, _step.Script);
            fileCopy.AddFileToExec(script, ScriptFileName, cleanup: true);
            foreach (var file in GetFiles(_step.Files))
            {
                fileCopy.AddFileToExec(file);
            }
        }
    }

    /// <summary>
    /// Copies the files to the exec folder and from there to the destination folder.
    /// </summary>
    public sealed class FileCopyRunnerStep : PackageRunnerStep
    {
        [NotNull]
        private readonly FileCopyStep _step;

        public FileCopyRunnerStep([NotNull] FileCopyStep step)
            : base(step)
        {
            _step = step;
        }

        public override string CommandLine => "cmd.exe /c " + GetFiles(_step.Files).Select(file => "copy /y \"{0}\" \"{1}\\\"".FormatWith(FileSystem.TryGetFileName(file), _step.Destination.TrimEnd('\\'))).JoinWith(" && ");

        public override void PrepareCopy(IFileCopy fileCopy)
        {
            foreach (var file in GetFiles(_step.Files))
            {
                fileCopy.AddFileToExec(file);
            }
        }
    }

    /// <summary>
    /// Has ZALVOTO Inventory's console, on this computer, scan the target; it fails where Inventory is not installed.
    /// </summary>
    public sealed class ScanRunnerStep : IRunnerStepLocal
    {
        [NotNull]
        private readonly ScanStep _step;

        [CanBeNull]
        private string _computerName;

        public ScanRunnerStep([NotNull] ScanStep step)
        {
            _step = step;
        }

        public string Title => _step.Title;

        public bool IsEnabled => _step.IsEnabled;

        public StepErrorMode ErrorMode => _step.ErrorMode;

        /// <summary>
        /// The runner asks before it runs the step: the target is the runner's computer.
        /// </summary>
        public bool CanRun(RemoteRunner runner)
        {
            _computerName = runner.ComputerName;
            return _step.Conditions.CanRun(runner);
        }

        public void Execute(RunnerStepStatus status)
        {
            var console = ZALVOTOInventoryInstallation.Current.ConsoleExecutable ?? throw new RunnerException("ZALVOTO Inventory is not installed");
            using (var process = Process.Start(console.FullName, "ScanComputers -Computers \"{0}\"".FormatWith(_computerName)))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new RunnerException("Scan failed with return code {0}".FormatWith(process.ExitCode));
                }
            }
        }
    }

    /// <summary>
    /// Runs the steps of the package that a nested package step deploys, in the step's place and numbered under it
    /// (2.1, 2.2...); a package that nests itself, directly or through others, fails the run.
    /// </summary>
    public sealed class NestedPackageRunnerStep : IRunnerStepContainer
    {
        [NotNull]
        private readonly NestedPackageStep _step;

        [NotNull]
        private readonly int[] _parents;

        [NotNull]
        private readonly int[] _start;

        public NestedPackageRunnerStep([NotNull] NestedPackageStep step, [NotNull] int[] parents, [CanBeNull] int[] start = null)
        {
            _step = step;
            _parents = parents;
            _start = start ?? new int[0];
        }

        public string Title => _step.Title;

        public bool IsEnabled => _step.IsEnabled;

        public StepErrorMode ErrorMode => _step.ErrorMode;

        public bool CanRun(RemoteRunner runner) => _step.Conditions.CanRun(runner);

        public IEnumerable<IRunnerStep> GetSteps()
        {
            var package = Package.Open(_step.NestedPackageId) ?? throw new RunnerException("The nested package of step {0} no longer exists".FormatWith(_step.Title));
            if (_parents.Contains(package.PackageId))
            {
                throw new RunnerException("The package {0} is nested in itself".FormatWith(package.Path));
            }

            var parents = _parents.Concat(new[] { package.PackageId }).ToArray();
            return GetRunnerSteps(Assert.NotNull(PackageDefinition.Open(package.PackageDefinitionId)).Steps, parents, _start);
        }

        /// <summary>
        /// The runner steps of the steps from the start on (2.1 as { 2, 1 }: the first step of the package that step 2
        /// nests); those before it stay, not run, so that the runner numbers each step as the package does.
        /// </summary>
        [NotNull]
        public static List<IRunnerStep> GetRunnerSteps([NotNull] IEnumerable<PackageStep> steps, [NotNull] int[] parents, [NotNull] int[] start)
        {
            return steps.Select((step, index) =>
                    start.Length > 0 && index + 1 < start[0] ? new SkippedStep(step.Title)
                    : step is NestedPackageStep nested ? new NestedPackageRunnerStep(nested, parents, start.Length > 0 && index + 1 == start[0] ? start.Skip(1).ToArray() : null)
                    : step.GetRunnerStep())
                .ToList();
        }

        /// <summary>
        /// A step before the one the computer starts at.
        /// </summary>
        private sealed class SkippedStep : IRunnerStep
        {
            public SkippedStep([CanBeNull] string title)
            {
                Title = title ?? string.Empty;
            }

            public string Title { get; }

            public bool IsEnabled => false;

            public StepErrorMode ErrorMode => StepErrorMode.StopProcess;

            public bool CanRun(RemoteRunner runner) => false;
        }
    }
}

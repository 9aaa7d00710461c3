namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System;
    using System.Collections.Generic;
    using QuabeNix.Data;
    using QuabeNix.Remote.Agent;
    using QuabeNix.ZALVOTODeploy.Integration;

    /// <summary>
    /// A step of a package definition; a deployment hands it to the remote runner as a runner step.
    /// </summary>
    public abstract class PackageStep
    {
        [NotNull]
        public string Title { get; private set; }

        public bool IsEnabled { get; private set; }

        public StepErrorMode ErrorMode { get; private set; }

        [NotNull]
        public abstract IRunnerStep GetRunnerStep();

        [NotNull]
        internal static PackageStep Create([NotNull] Dictionary<string, object> row)
        {
            var type = row.Get<string>("Type");
            if (type != "Install")
            {
                throw new InvalidOperationException("Unknown package step type: " + type);
            }

            return new InstallStep
                {
                    Title = row.Get<string>("Title") ?? type,
                    IsEnabled = row.Get<bool>("IsEnabled"),
                    ErrorMode = row.Get<StepErrorMode>("ErrorMode"),
                    InstallFile = row.Get<string>("InstallFile"),
                    Parameters = row.Get<string>("Parameters") ?? string.Empty,
                    SuccessCodes = row.Get<string>("SuccessCodes") ?? "0",
                };
        }

        /// <summary>
        /// The step's type, as the Type column of PackageSteps names it.
        /// </summary>
        [NotNull]
        public abstract string Type { get; }

        /// <summary>
        /// A new install step, as the package editor makes one.
        /// </summary>
        [NotNull]
        public static InstallStep NewInstallStep([NotNull] string title, bool isEnabled, StepErrorMode errorMode, [NotNull] string installFile, [NotNull] string parameters, [NotNull] string successCodes)
        {
            return new InstallStep
                {
                    Title = title,
                    IsEnabled = isEnabled,
                    ErrorMode = errorMode,
                    InstallFile = installFile,
                    Parameters = parameters,
                    SuccessCodes = successCodes,
                };
        }

        /// <summary>
        /// The columns of the step's PackageSteps row that are its type's own.
        /// </summary>
        [NotNull]
        internal abstract IEnumerable<KeyValuePair<string, object>> GetTypeColumns();
    }

    /// <summary>
    /// Runs an installer (an .msi through msiexec, else the file itself) with its parameters on the target.
    /// </summary>
    public sealed class InstallStep : PackageStep
    {
        [NotNull]
        public string InstallFile { get; internal set; }

        [NotNull]
        public string Parameters { get; internal set; }

        /// <summary>
        /// The return codes that mean success, comma separated.
        /// </summary>
        [NotNull]
        public string SuccessCodes { get; internal set; }

        public override IRunnerStep GetRunnerStep()
        {
            return new InstallRunnerStep(this);
        }

        public override string Type => "Install";

        internal override IEnumerable<KeyValuePair<string, object>> GetTypeColumns()
        {
            yield return new KeyValuePair<string, object>("InstallFile", InstallFile);
            yield return new KeyValuePair<string, object>("Parameters", Parameters);
            yield return new KeyValuePair<string, object>("SuccessCodes", SuccessCodes);
        }
    }
}

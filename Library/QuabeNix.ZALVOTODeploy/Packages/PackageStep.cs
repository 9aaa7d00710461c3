namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Data;
    using QuabeNix.Remote.Agent;
    using QuabeNix.ZALVOTODeploy.Integration;

    /// <summary>
    /// A step of a package definition; a deployment hands it to the remote runner as a runner step.
    /// </summary>
    public abstract class PackageStep
    {
        /// <summary>
        /// A new step, enabled, as the package editor adds one.
        /// </summary>
        protected PackageStep()
        {
            Title = string.Empty;
            IsEnabled = true;
        }

        [NotNull]
        public string Title { get; set; }

        public bool IsEnabled { get; set; }

        public StepErrorMode ErrorMode { get; set; }

        /// <summary>
        /// The conditions on the target under which the step runs (the Conditions column).
        /// </summary>
        [NotNull]
        public StepConditions Conditions { get; set; } = new StepConditions();

        [NotNull]
        public abstract IRunnerStep GetRunnerStep();

        [NotNull]
        internal static PackageStep Create([NotNull] Dictionary<string, object> row)
        {
            var type = row.Get<string>("Type");
            PackageStep step;
            switch (type)
            {
                case "Install":
                    step = new InstallStep
                        {
                            InstallFile = row.Get<string>("InstallFile"),
                            Parameters = row.Get<string>("Parameters") ?? string.Empty,
                            SuccessCodes = row.Get<string>("SuccessCodes") ?? "0",
                        };
                    break;
                case "Message":
                    step = new MessageStep { Message = row.Get<string>("Text") ?? string.Empty };
                    break;
                case "PowerShell":
                    step = new PowerShellStep { Script = row.Get<string>("Text") ?? string.Empty, Files = row.Get<string>("Files") ?? string.Empty };
                    break;
                case "FileCopy":
                    step = new FileCopyStep { Files = row.Get<string>("Files") ?? string.Empty, Destination = row.Get<string>("Destination") ?? string.Empty };
                    break;
                case "Logoff":
                    step = new LogoffStep();
                    break;
                case "Scan":
                    step = new ScanStep();
                    break;
                case "NestedPackage":
                    step = new NestedPackageStep { NestedPackageId = row.Get<int>("NestedPackageId") };
                    break;
                default:
                    throw new InvalidOperationException("Unknown package step type: " + type);
            }

            step.Title = row.Get<string>("Title") ?? type;
            step.IsEnabled = row.Get<bool>("IsEnabled");
            step.ErrorMode = row.Get<StepErrorMode>("ErrorMode");
            return step;
        }

        /// <summary>
        /// The step of a PackageSteps row (or a transfer), its conditions and its section (pre- or post-step) included.
        /// </summary>
        [NotNull]
        internal static PackageStep Load([NotNull] Dictionary<string, object> row)
        {
            var step = Create(row);
            step.Conditions = StepConditions.Parse(row.Get<string>("Conditions"));
            step.IsPreStep = row.Get<bool>("IsPreStep");
            step.IsPostStep = row.Get<bool>("IsPostStep");
            return step;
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

        /// <summary>
        /// Whether the step runs before an auto-download package's own steps.
        /// </summary>
        public bool IsPreStep { get; set; }

        /// <summary>
        /// Whether the step runs after an auto-download package's own steps.
        /// </summary>
        public bool IsPostStep { get; set; }

        /// <summary>
        /// The step as it is copied and exported: its PackageSteps columns and its section.
        /// </summary>
        [NotNull]
        public TransferMap ToTransfer()
        {
            var map = new TransferMap("Step");
            map.Add("Type", Type, false);
            map.Add("Title", Title, false);
            map.Add("IsEnabled", IsEnabled.ToString(), false);
            map.Add("ErrorMode", ErrorMode.ToString(), false);
            map.Add("IsPreStep", IsPreStep.ToString(), false);
            map.Add("IsPostStep", IsPostStep.ToString(), false);
            map.Add("Conditions", Conditions.ToText(), true);
            foreach (var column in GetTypeColumns())
            {
                map.Add(column.Key, column.Value.AsString(), false);
            }

            return map;
        }

        /// <summary>
        /// The step that ToTransfer wrote, as a copy read back is.
        /// </summary>
        [NotNull]
        public static PackageStep Import([NotNull] Transfer transfer) => Import((TransferMap)transfer);

        /// <summary>
        /// The step that ToTransfer wrote.
        /// </summary>
        [NotNull]
        public static PackageStep Import([NotNull] TransferMap transfer)
        {
            return Load(transfer.Pairs.ToDictionary(pair => pair.Key, pair => (object)pair.Value));
        }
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

namespace QuabeNix.ZALVOTODeploy.Integration
{
    using System.IO;
    using System.Linq;
    using QuabeNix.Remote.Agent;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// An install step as the remote runner runs it: the installer is copied to the target's exec folder
    /// and run there; a return code outside the step's success codes fails the step.
    /// </summary>
    public sealed class InstallRunnerStep : PackageRunnerStep
    {
        [NotNull]
        private readonly InstallStep _step;

        public InstallRunnerStep([NotNull] InstallStep step)
            : base(step)
        {
            _step = step;
        }

        public override string CommandLine
        {
            get
            {
                var file = FileSystem.TryGetFileName(_step.InstallFile);
                var command = Path.GetExtension(file).EqualsIgnoreCase(".msi") ? "msiexec.exe /i \"{0}\" /qn /norestart" : "\"{0}\"";
                return (command.FormatWith(file) + " " + _step.Parameters).Trim();
            }
        }

        public override void PrepareCopy(IFileCopy fileCopy)
        {
            fileCopy.AddFileToExec(ExpandFile(_step.InstallFile));
        }

        public override void Verify(RunnerStepStatus status)
        {
            var successCodes = _step.SuccessCodes.Split(',').Select(item => item.Trim());
            if (!successCodes.Contains(status.ReturnCode.AsString()))
            {
                throw new RunnerException("Install failed with return code {0}".FormatWith(status.ReturnCode));
            }
        }
    }
}

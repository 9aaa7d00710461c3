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
    public sealed class InstallRunnerStep : IRunnerStepRemote
    {
        [NotNull]
        private readonly InstallStep _step;

        public InstallRunnerStep([NotNull] InstallStep step)
        {
            _step = step;
        }

        public string Title
        {
            get { return _step.Title; }
        }

        public bool IsEnabled
        {
            get { return _step.IsEnabled; }
        }

        public StepErrorMode ErrorMode
        {
            get { return _step.ErrorMode; }
        }

        public string CommandLine
        {
            get
            {
                var file = FileSystem.TryGetFileName(_step.InstallFile);
                var command = Path.GetExtension(file).EqualsIgnoreCase(".msi") ? "msiexec.exe /i \"{0}\" /qn /norestart" : "\"{0}\"";
                return (command.FormatWith(file) + " " + _step.Parameters).Trim();
            }
        }

        public bool CanRun(RemoteRunner runner)
        {
            return _step.Conditions.CanRun(runner);
        }

        public void PrepareCopy(IFileCopy fileCopy)
        {
            fileCopy.AddFileToExec(_step.InstallFile);
        }

        public void Verify(RunnerStepStatus status)
        {
            var successCodes = _step.SuccessCodes.Split(',').Select(item => item.Trim());
            if (!successCodes.Contains(status.ReturnCode.AsString()))
            {
                throw new RunnerException("Install failed with return code {0}".FormatWith(status.ReturnCode));
            }
        }
    }
}

namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using QuabeNix.Authentication;
    using QuabeNix.Data;
    using QuabeNix.Diagnostics;
    using QuabeNix.License;
    using QuabeNix.Net;
    using QuabeNix.ZALVOTODeploy.Integration;
    using QuabeNix.ZALVOTODeploy.Packages;
    using QuabeNix.Remote.Agent;
    using Formatting = QuabeNix.Formatting;
    using Parsing = QuabeNix.Parsing;

    internal sealed class RunningDeploymentComputer
    {
        [NotNull]
        private readonly RunningDeployment _deployment;
        [CanBeNull]
        private readonly ScheduleComputer _scheduleComputer;
        private readonly List<RunningDeploymentComputerStep> _steps = new List<RunningDeploymentComputerStep>();
        private RunnerStage _stage;
        private RemoteRunner _runner;
        private IPHostEntry _hostEntry;
        private string _effectiveHostName;
        private bool _isReconnecting;
        private Error _error;
        private bool _isFailed;
        private DateTime? _started;
        private DateTime? _finished;
        private bool _isAlive = true;

        internal RunningDeploymentComputer(
            [NotNull] RunningDeployment deployment,
            [NotNull] TargetComputer target,
            [CanBeNull] ScheduleComputer scheduleComputer)
        {
            this._deployment = deployment;
            this.Target = target;
            this._runner = this.CreateRunner();
            this._scheduleComputer = scheduleComputer;
        }

        public bool IsAlive
        {
            get { return this._isAlive; }
        }

        [NotNull]
        internal RunningDeployment Deployment
        {
            get { return this._deployment; }
        }

        internal DateTime? Finished
        {
            get
            {
                return this._finished;
            }

            private set
            {
                if (this._finished != value)
                {
                    this._finished = value;
                    this.IsChanged = true;
                }
            }
        }

        internal Error Error
        {
            get
            {
                return this._error;
            }

            private set
            {
                var isChanged = this._error == null || this._error.TypeName != value.TypeName || this._error.Message != value.Message;
                this._error = value;
                if (!this._error.Data.ContainsKey("Package"))
                {
                    this._error.Data["Package"] = this.Deployment.Deployment.PackagePath;
                }

                this.IsChanged |= isChanged;
            }
        }

        internal bool IsFailed
        {
            get
            {
                return this._isFailed;
            }

            private set
            {
                if (this._isFailed != value)
                {
                    this._isFailed = value;
                    this.IsChanged = true;
                }
            }
        }

        internal TargetComputer Target { get; private set; }

        internal int RowId { get; set; }

        internal ScheduleComputer ScheduleComputer
        {
            get { return this._scheduleComputer; }
        }

        internal RunnerStage Stage
        {
            get
            {
                return this._stage;
            }

            private set
            {
                if (this._stage != value)
                {
                    this._stage = value;
                    this.IsChanged = true;
                }
            }
        }

        internal DateTime? Started
        {
            get
            {
                return this._started;
            }

            private set
            {
                if (this._started != value)
                {
                    this._started = value;
                    this.IsChanged = true;
                }
            }
        }

        [NotNull]
        private RemoteRunner Runner
        {
            get { return this._runner; }
        }

        internal bool IsReconnecting
        {
            get
            {
                return this._isReconnecting;
            }

            private set
            {
                if (this._isReconnecting != value)
                {
                    this._isReconnecting = value;
                    this.IsChanged = true;
                }
            }
        }

        public void Abort()
        {
            this._runner.Abort();
            this._isAlive = false;
        }

        private void Authenticate([NotNull] RemoteRunner runner)
        {
            Credentials credentials = this.Deployment.Credentials;

            var netResource = new Win32.NetResource
                {
                    ResourceType = Win32.ResourceType.Any,
                    LocalName = null,
                    RemoteName = Formatting.FormatWith(@"\\{0}\IPC$", Network.MakeUncName(runner.ComputerName))
                };
            var userName = credentials.UserName;
            var domain = Parsing.ParseDomain(userName);
            if (Network.IsLocalDomain(domain))
            {
                domain = "localhost";
                userName = Formatting.FormatWith(@"{0}\{1}", domain, Parsing.ParseUserName(userName));
            }

            var result = Win32.WNetAddConnection2(netResource, credentials.Password.ToUnsecureString(), userName, 0x00000004);
            if (result != 0)
            {
                throw new Win32Exception(result);
            }
        }

        private RemoteRunner CreateRunner()
        {
            var seed = new RemoteRunnerSettings(DeploymentSettings.TargetServiceName);
            TargetServiceSettings.Current.Initialize(seed);

            seed.ComputerName = this.Target.Name;
            seed.UseEffectiveComputerName = true;
            seed.RunAsLocalSystem = this._deployment.Deployment.RunAsLocalSystem ?? (PackageDefinition.GetRunAsLocalSystem(this._deployment.Deployment.PackageDefinitionId) ?? (Package.GetRunAsLocalSystem(this._deployment.Deployment.PackageId) ?? AuthenticationSettings.Current.RunAsLocalSystem));
            seed.Timeout = TimeSpan.FromMinutes(this.Deployment.Package.EffectiveTimeout);
            seed.UsePullCopy = this.Deployment.Package.EffectiveCopyMode == CopyMode.Pull;
            seed.MaxOutputSize = DeploymentSettings.Current.MaxStepOutputSize.Value;
            if (ProductLicense.Current.IsProMode)
            {
                seed.BandwidthThrottlePercent = PerformanceSettings.Current.BandwidthLimitPercent.Value;
            }

            seed.UserName = this.Deployment.Credentials.UserName;
            seed.Password = this.Deployment.Credentials.Password;

            if (ProductLicense.Current.IsFreeMode)
            {
                foreach (var runnerStep in this.Deployment.Package.Steps)
                {
                    var installStep = runnerStep as InstallStep;
                    if (installStep != null)
                    {
                        seed.Steps.Add(new InstallRunnerStep(installStep));
                        break;
                    }
                }
            }
            else
            {
                seed.Steps.AddRange(this.GetRunnerSteps());
            }

            var runner = new RemoteRunner(seed);
            runner.Starting += this.RemoteRunner_Starting;
            return runner;
        }

        /// <summary>
        /// The runner steps of the package from the computer's start step on, a nested package's step included.
        /// </summary>
        [NotNull]
        internal List<IRunnerStep> GetRunnerSteps()
        {
            var target = this.Target as TargetPackageComputer;
            var start = target?.StartStepNumber ?? target?.StartStep?.ToString();
            return NestedPackageRunnerStep.GetRunnerSteps(this.Deployment.Package.Steps, new int[0], start == null ? new int[0] : start.Split('.').Select(int.Parse).ToArray());
        }

        [NotNull]
        [DebuggerHidden]
        private static IPHostEntry GetHostEntry([NotNull] string computerName)
        {
            if (computerName == null)
            {
                throw new ArgumentNullException("computerName");
            }

            try
            {
                return Dns.GetHostEntry(computerName);
            }
            catch (Exception)
            {
                return new IPHostEntry { HostName = computerName };
            }
        }

        private void Process()
        {
            try
            {
                this.Runner.Process();
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                Log.Current.Error(ex);
            }

            this._isAlive = false;
        }

        private IPHostEntry HostEntry
        {
            get
            {
                if (this._hostEntry == null)
                {
                    this._hostEntry = GetHostEntry(this.EffectiveHostName);
                }

                return this._hostEntry;
            }
        }

        private string EffectiveHostName
        {
            get
            {
                if (this._effectiveHostName == null)
                {
                    this._effectiveHostName = Network.GetEffectiveHostName(this.Target.Name);
                }

                return this._effectiveHostName;
            }
        }

        private void RemoteRunner_Starting(object sender, [NotNull] RemoteRunnerEventArgs e)
        {
            var inclusions = FilterSettings.Inclusions.ToList();
            if (inclusions.Count > 0)
            {
                if (!inclusions.Any(item => item != null && item.Matches(this.HostEntry)))
                {
                    throw new TargetExcludedException(e.Runner.ComputerName);
                }
            }

            var exclusions = FilterSettings.Exclusions.ToList();
            if (exclusions.Count > 0)
            {
                if (exclusions.Any(item => item != null && item.Matches(this.HostEntry)))
                {
                    throw new TargetExcludedException(e.Runner.ComputerName);
                }
            }

            if (DeploymentSettings.Current.OfflinePolicy.Value.IsOneOf(
                    DeploymentOfflinePolicy.CancelInstallation)
                    && !Network.TryPing(this.EffectiveHostName, 2000))
            {
                throw new OfflinePolicyException();
            }

            if (DeploymentSettings.Current.OfflinePolicy.Value.IsOneOf(
                    DeploymentOfflinePolicy.WakeComputers))
            {
                this.SendWake(e.Runner);
            }
        }

        private void SendWake([NotNull] RemoteRunner runner)
        {
            if (ProductLicense.Current.IsFreeMode)
            {
                return;
            }

            if (Network.TryPing(Network.GetEffectiveHostName(runner.ComputerName), 2000))
            {
                return;
            }

            var adapters = NetworkAdapter.OpenAll(runner.ComputerName).ToList();
            if (adapters.IsEmpty())
            {
                return;
            }

            foreach (var adapter in adapters)
            {
                try
                {
                    Network.Wake(adapter.MacAddress);
                }
                catch (Exception ex)
                {
                    Log.Current.Debug(ex);
                }

                foreach (var item in adapter.Addresses.Where(
                    item => item != null
                        && item.Address != null))
                {
                    if (item.Subnet.IsNotEmpty()
                        && item.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        Network.Wake(adapter.MacAddress, item.Address);
                        Network.Wake(adapter.MacAddress, item.Address.ToString(), item.Subnet);
                    }
                }
            }

            var start = DateTime.Now;
            while (start.Elapsed().TotalSeconds < 300)
            {
                if (runner.IsAborting)
                {
                    return;
                }

                try
                {
                    this.Authenticate(runner);
                    break;
                }
                catch (Win32Exception ex)
                {
                    Log.Current.Debug(ex);
                }

                Thread.Sleep(TimeSpan.FromSeconds(5));
            }
        }

        internal void Start()
        {
            Threads.StartBackgroundThread(this.Process, Formatting.FormatWith("Deployment {0} Computer {1}", this.Deployment.Deployment.Id, this.Target.Name));
        }

        public bool IsChanged { get; private set; }

        public IEnumerable<RunningDeploymentComputerStep> Steps
        {
            get { return this._steps; }
        }

        internal void UpdateStatus()
        {
            var status = this.Runner.GetStatus();
            this.IsChanged = false;
            this.Stage = status.Stage;
            this.IsReconnecting = status.IsReconnecting;
            this.IsFailed = status.IsFailed;
            this.Started = status.Started;
            this.Finished = status.Finished;
            this.Error = Error.Create(status.Error);

            var newSteps = status.Steps.ToList();
            for (var i = 0; i < newSteps.Count; i++)
            {
                if (i >= this._steps.Count)
                {
                    this._steps.Add(new RunningDeploymentComputerStep(this));
                }

                this.IsChanged |= this._steps[i].Refresh(newSteps[i]);
            }
        }
    }
}

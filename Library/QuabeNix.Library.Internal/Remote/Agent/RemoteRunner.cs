/*
 * Drives a run against one target. Process raises Starting, connects and prepares the target, then
 * walks the configured step tree. Along the way it runs remote commands after copying their files,
 * runs local actions and reboots, and Status records the stage, current step and outcome. Each run
 * ends with Target.FinalCleanup followed by one Finish call on Status, chosen by success or by the
 * exception that ended the run. Abort only sets the Aborting stage; a RunnerAbortingException
 * reaching Process ends the run as aborted. FileCopy, Target and Status are each built with this
 * runner and reach one another through it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using QuabeNix.Diagnostics;

namespace QuabeNix.Remote.Agent
{
    /// <summary>Sets up and manages steps to install software on remote and local computers.</summary>
    [PublicAPI]
    public class RemoteRunner
    {
        [NotNull]
        private readonly FileCopy _fileCopy;

        [NotNull]
        private readonly RemoteRunnerSettings _settings;

        /// <summary>
        /// True until the service is initialised for a step. It is set back to true after every
        /// remote command, so the next enabled step initialises the service again.
        /// </summary>
        private Boolean _needsServiceInitialize = true;

        [NotNull]
        private readonly Status _status;

        [NotNull]
        private readonly Target _target;

        #region Constructors
        public RemoteRunner([NotNull] RemoteRunnerSettings settings)
        {
            if (settings == null) throw new ArgumentNullException("settings");

            // Keeps a RemoteRunnerSettings built from the argument instead of the caller's
            // instance.
            _settings = new RemoteRunnerSettings(settings);
            _target = new Target(this);
            _fileCopy = new FileCopy(this);
            _status = new Status(this);
        }
        #endregion

        #region Public
        /// <summary>Get the name of the target computer.</summary>
        [NotNull]
        public String ComputerName
        {
            [DebuggerStepThrough]
            get { return Target.Name; }
        }

        /// <summary>Returns the runner configuration.</summary>
        [NotNull]
        public RemoteRunnerSettings Settings
        {
            [DebuggerStepThrough]
            get { return _settings; }
        }

        /// <summary>
        /// Recomputed on each access, calling IsEnabled and CanRun on the steps every time.
        /// </summary>
        public IRunnerStep LastStep
        {
            get { return GetLastStep(Steps); }
        }

        /// <summary>Returns the runner status.</summary>
        [NotNull]
        internal Status Status
        {
            [DebuggerStepThrough]
            get { return _status; }
        }

        /// <summary>Returns an enumeration of top-level steps.</summary>
        [NotNull]
        public IEnumerable<IRunnerStep> Steps
        {
            [DebuggerStepThrough]
            get { return Settings.Steps; }
        }

        /// <summary>Returns the file copy manager.</summary>
        [NotNull]
        internal FileCopy FileCopy
        {
            [DebuggerStepThrough]
            get { return _fileCopy; }
        }

        [NotNull]
        internal String RunnerName
        {
            [DebuggerStepThrough]
            get { return Settings.RunnerName; }
        }

        /// <summary>Returns the target manager.</summary>
        [NotNull]
        internal Target Target
        {
            [DebuggerStepThrough]
            get { return _target; }
        }

        public Boolean IsAborting
        {
            get { return Status.IsAborting; }
        }

        public void Abort()
        {
            Status.SetStage(RunnerStage.Aborting);
        }

        private void FinishAborted()
        {
            FinishFailed(new AbortedException());
        }

        private void FinishFailed(RunnerException ex)
        {
            Status.FinishError(ex);
        }

        private void FinishSuccessful()
        {
            Status.FinishSuccess();
        }

        /// <summary>
        /// Returns the last step that would run, searching from the end and descending into
        /// containers. A container with no runnable children is passed over in favour of earlier
        /// steps, and null means nothing is runnable. Example: for A, C(B1, B2 disabled), D
        /// disabled, the result is B1.
        /// </summary>
        private IRunnerStep GetLastStep(IEnumerable<IRunnerStep> steps)
        {
            foreach (var step in steps.Reverse())
            {
                if (!step.IsEnabled || !step.CanRun(this))
                {
                    continue;
                }

                var container = step as IRunnerStepContainer;
                if (container != null)
                {
                    var childStep = GetLastStep(container.GetSteps());
                    if (childStep == null)
                    {
                        continue;
                    }

                    return childStep;
                }

                return step;
            }

            return null;
        }

        public RunnerStatus GetStatus()
        {
            // Builds the snapshot while holding the lock on Status, so it is consistent with any
            // other code that locks the same object.
            lock (Status)
            {
                return new RunnerStatus(Status);
            }
        }

        private void OnStarting([NotNull] RemoteRunnerEventArgs e)
        {
            // Copying the delegate first means an unsubscribe between the check and the call
            // cannot leave a null handler. The sender is null; handlers get the runner from the
            // event args.
            var handler = Starting;
            if (handler != null)
            {
                handler(null, e);
            }
        }

        /// <summary>Processes remote steps.</summary>
        public void Process()
        {
            try
            {
                // Returns without doing anything when Status is already finished.
                if (Status.IsFinished)
                    return;

                Status.Start();

                Status.TestAbort();
                OnStarting(new RemoteRunnerEventArgs(this));

                Status.TestAbort();
                Target.Connect();

                Target.Prepare();

                // Only remote, local and reboot steps that were reached count. Disabled steps,
                // steps whose conditions failed and the containers themselves do not, so a tree
                // made only of those ends with NoStepsException.
                var stepsCount = Process(Steps);
                if (stepsCount == 0)
                {
                    throw new NoStepsException();
                }

                Target.FinalCleanup();

                // Successful
                FinishSuccessful();
            }
            catch (RunnerAbortingException)
            {
                // Every exit path, including abort and errors, runs FinalCleanup before its Finish
                // call.
                Target.FinalCleanup();
                FinishAborted();
            }
            catch (StopRunnerSuccessException)
            {
                // A step error under ErrorMode StopSuccess ends the run here as successful, and
                // the error stays recorded on that step.
                Target.FinalCleanup();
                FinishSuccessful();
            }
            catch (RunnerException ex)
            {
                // The target and user name are attached before the exception is stored as the
                // run's failure.
                ex.ComputerName = ComputerName;
                ex.UserName = Settings.UserName;
                Target.FinalCleanup();
                FinishFailed(ex);
            }
            catch (Exception ex)
            {
                Target.FinalCleanup();
                // Exceptions that are not RunnerException are converted by Errors.GetUnknownError
                // before being recorded.
                FinishFailed(Errors.GetUnknownError(ex, ComputerName));
            }
        }

        /// <summary>
        /// Runs the steps in order and returns how many leaf steps executed, adding in the counts
        /// from nested containers.
        /// </summary>
        private int Process(IEnumerable<IRunnerStep> steps)
        {
            var result = 0;

            foreach (var step in steps)
            {
                // The stage and current step are set before the enabled check, so skipped steps
                // are still recorded and finished.
                Status.SetStage(RunnerStage.Running);
                Status.StartStep(step);

                try
                {
                    if (!step.IsEnabled)
                    {
                        Status.CurrentStep.FinishSuccess("Step is disabled");
                        continue;
                    }

                    // Initialisation happens at the first enabled step and after each remote
                    // command, and always before CanRun, so conditions are evaluated against an
                    // initialised service.
                    if (_needsServiceInitialize)
                    {
                        Target.Service.Initialize();
                        _needsServiceInitialize = false;
                    }

                    if (!step.CanRun(this))
                    {
                        Status.CurrentStep.FinishSuccess("Step not run due to conditions");
                        continue;
                    }

                    var container = step as IRunnerStepContainer;
                    if (container != null)
                    {
                        // PushStep and PopStep bracket the children, and the finally block
                        // restores the step level even when a child throws.
                        Status.PushStep();

                        try
                        {
                            result += Process(container.GetSteps());
                        }
                        finally
                        {
                            Status.PopStep();
                        }

                        continue;
                    }

                    var runCommand = step as IRunnerStepRemote;
                    if (runCommand != null)
                    {
                        result++;

                        // The order matters: the target is prepared, the step registers its files,
                        // and Apply delivers them before the command runs.
                        Target.PrepareStep();

                        runCommand.PrepareCopy(FileCopy);
                        FileCopy.Apply();

                        Status.CurrentStep.StartRunTime();
                        try
                        {
                            Status.SetStage(RunnerStage.Running);
                            Target.Service.RunCommand(runCommand);
                        }
                        finally
                        {
                            Status.CurrentStep.StopRunTime();
                            // Set in the finally block, so even a failed command forces a fresh
                            // Initialize before the next step.
                            _needsServiceInitialize = true;
                        }
                        // Verify receives a snapshot of the current step, taken after its run time
                        // stopped.
                        runCommand.Verify(GetStatus().CurrentStep);
                        Status.CurrentStep.FinishSuccess("");
                        continue;
                    }

                    var localStep = step as IRunnerStepLocal;
                    if (localStep != null)
                    {
                        result++;

                        Status.CurrentStep.StartRunTime();
                        try
                        {
                            localStep.Execute(GetStatus().CurrentStep);
                        }
                        finally
                        {
                            Status.CurrentStep.StopRunTime();
                        }
                        Status.CurrentStep.FinishSuccess("");
                        continue;
                    }

                    var rebootStep = step as IRunnerStepReboot;
                    if (rebootStep != null)
                    {
                        result++;

                        Status.CurrentStep.StartRunTime();
                        try
                        {
                            Status.SetStage(RunnerStage.Running);
                            // A reboot that is the last runnable step does not wait for the target
                            // to return, and a reconnect exception from it is ignored. Earlier
                            // reboots wait, and any failure from them is rethrown.
                            var waitForReconnect = !ReferenceEquals(LastStep, step);
                            try
                            {
                                Target.Service.RunReboot(rebootStep, waitForReconnect);
                            }
                            catch (Exception ex)
                            {
                                if (!Target.Service.IsReconnectException(ex) || waitForReconnect)
                                {
                                    throw;
                                }
                            }
                        }
                        finally
                        {
                            Status.CurrentStep.StopRunTime();
                        }
                        Status.CurrentStep.FinishSuccess("");
                        continue;
                    }

                    // A step matching none of the container, remote, local or reboot interfaces is
                    // recorded as failed under its ErrorMode.
                    throw new InvalidOperationException("Unknown step type: " + step.GetType());
                }
                catch (RunnerAbortingException)
                {
                    // Aborts skip step error recording and propagate up to the public Process.
                    throw;
                }
                catch (Exception ex)
                {
                    // The error is recorded on the current step with the step's ErrorMode.
                    // StopSuccess becomes a StopRunnerSuccessException, Continue moves on to the
                    // next step, and any other mode rethrows, wrapping non-runner exceptions. An
                    // exception leaving a nested container reaches this catch again in the
                    // enclosing call, where the container's ErrorMode decides.
                    Log.Current.Debug(ex);
                    var runnerException = ex as RunnerException ?? Errors.GetUnknownError(ex, ComputerName);
                    Status.CurrentStep.FinishError(runnerException, step.ErrorMode);

                    if (step.ErrorMode == StepErrorMode.StopSuccess)
                    {
                        throw new StopRunnerSuccessException(ex);
                    }
                    if (step.ErrorMode != StepErrorMode.Continue)
                    {
                        if (ex is RunnerException)
                        {
                            throw;
                        }
                        throw runnerException;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Event fires when the runner starts.
        /// </summary>
        public event EventHandler<RemoteRunnerEventArgs> Starting;
        #endregion
    }

    /// <summary>
    /// Carries the runner to Starting handlers, since OnStarting passes a null sender.
    /// </summary>
    [PublicAPI]
    public class RemoteRunnerEventArgs : EventArgs
    {
        #region Constructor
        /// <summary>
        /// Construct a new instance of the <see cref="RemoteRunnerEventArgs"/> class.
        /// </summary>
        [PublicAPI]
        public RemoteRunnerEventArgs([NotNull] RemoteRunner runner)
        {
            if (runner == null) throw new ArgumentNullException("runner");
            Runner = runner;
        }
        #endregion

        /// <summary>
        /// The <see cref="RemoteRunner"/> that fired the event.
        /// </summary>
        [NotNull]
        public RemoteRunner Runner { get; private set; }
    }
}

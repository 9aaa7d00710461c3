using System;
using System.Collections.Generic;

namespace QuabeNix.Remote.Agent
{
    /// <summary>What the runner does when a step fails.</summary>
    [PublicAPI]
    public enum StepErrorMode
    {
        /// <summary>Fail the run.</summary>
        StopProcess,

        /// <summary>Stop the run and report success.</summary>
        StopSuccess,

        /// <summary>Go on with the next step.</summary>
        Continue
    }

    /// <summary>A step of a <see cref="RemoteRunner" />.</summary>
    [PublicAPI]
    public interface IRunnerStep
    {
        [NotNull]
        String Title { get; }

        Boolean IsEnabled { get; }

        StepErrorMode ErrorMode { get; }

        /// <summary>Tells whether the step's conditions let it run.</summary>
        Boolean CanRun([NotNull] RemoteRunner runner);
    }

    /// <summary>A step that groups other steps.</summary>
    [PublicAPI]
    public interface IRunnerStepContainer : IRunnerStep
    {
        [NotNull]
        IEnumerable<IRunnerStep> GetSteps();
    }

    /// <summary>A command that the runner service runs on the target, in the exec folder, after the step's files are copied there.</summary>
    [PublicAPI]
    public interface IRunnerStepRemote : IRunnerStep
    {
        [NotNull]
        String CommandLine { get; }

        void PrepareCopy([NotNull] IFileCopy fileCopy);

        /// <summary>Checks the command's return code and output; throws when the step failed.</summary>
        void Verify([NotNull] RunnerStepStatus status);
    }

    /// <summary>A step that runs on this computer.</summary>
    [PublicAPI]
    public interface IRunnerStepLocal : IRunnerStep
    {
        void Execute([NotNull] RunnerStepStatus status);
    }

    /// <summary>Restarts the target; the runner waits for it to come back unless this is the last step.</summary>
    [PublicAPI]
    public interface IRunnerStepReboot : IRunnerStep
    {
    }

    /// <summary>The files a remote step has copied to the target's exec folder.</summary>
    [PublicAPI]
    public interface IFileCopy
    {
        Boolean AllowPullCopy { get; set; }

        void AddDirectoryToExec([NotNull] String sourceDirectory);

        void AddFileToExec([NotNull] String source, Boolean cleanup = false);

        void AddFileToExec([NotNull] String source, [CanBeNull] String target, Boolean cleanup = false);
    }
}

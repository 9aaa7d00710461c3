/*
 * Read-only snapshots of a runner's progress for public callers. RunnerStatus copies stage, error,
 * timing and directory from an internal Status once, at construction. It also builds a
 * RunnerStepStatus for each step and a RunnerTargetDetails for the target. Later changes to the
 * source do not show up in an existing snapshot, so callers take a new one to see progress. The
 * step and target snapshots copy their fields while holding a lock on the source's Status, the
 * same object StepStatus locks when finishing a step or setting its return code.
 */
namespace QuabeNix.Remote.Agent
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using QuabeNix;

  using JetBrains.Annotations;


  [PublicAPI]
  public class RunnerStatus
  {
    private readonly RunnerStage _stage;
    private readonly RunnerException _error;
    private readonly TimeSpan _elapsedRunTime;
    private readonly string _targetDirectory;
    private readonly List<RunnerStepStatus> _steps;
    private readonly RunnerTargetDetails _target;
    private readonly RunnerStepStatus _currentStep;
    private readonly bool _isReconnecting;
    private readonly DateTime? _started;
    private readonly DateTime? _finished;

    internal RunnerStatus(Status source)
    {
      _stage = source.Stage;
      _error = source.Error;
      _elapsedRunTime = source.ElapsedRunTime;
      // The directory comes from the runner's file system (IndexedDirectory), not from the target
      // details' TargetDirectory, and the two may differ.
      _targetDirectory = source.Runner.Target.FileSystem.IndexedDirectory;
      _isReconnecting = source.IsReconnecting;
      _started = source.Started;
      _finished = source.Finished;
      // Passes this while the constructor is still running. Each step snapshot only stores the
      // reference as its Status, so it sees the finished object later.
      _steps = new List<RunnerStepStatus>(source.Steps.Select(item => new RunnerStepStatus(this, item)));

      _currentStep =
        _steps.LastOrDefault() ?? new RunnerStepStatus(this, source.CurrentStep);

      _target =
        new RunnerTargetDetails(source.Target);
    }

    public IEnumerable<RunnerStepStatus> Steps
    {
      get
      {
        return _steps;
      }
    }

    [NotNull]
    public string TargetDirectory
    {
      get
      {
        return _targetDirectory;
      }
    }

    [CanBeNull]
    public RunnerException Error
    {
      get
      {
        return _error;
      }
    }

    public RunnerStage Stage
    {
      get
      {
        return _stage;
      }
    }

    [PublicAPI]
    public bool IsFinished
    {
      get
      {
        return Stage == RunnerStage.Finished;
      }
    }

    [PublicAPI]
    public bool IsQueued
    {
      get
      {
        return Stage == RunnerStage.Queued;
      }
    }
    
    [PublicAPI]
    public bool IsRunning
    {
      get
      {
        lock (this)
          return !(Stage == RunnerStage.Created || Stage == RunnerStage.Finished);
      }
    }

    [PublicAPI]
    public bool IsFailed
    {
      get
      {
        lock (this)
          return Stage == RunnerStage.Finished && (Error != null || Steps.Any(item => item.IsFailed));
      }
    }

    public bool IsAborting
    {
      get
      {
        return Stage == RunnerStage.Aborting;
      }
    }

    public RunnerStepStatus CurrentStep
    {
      get
      {
        return _currentStep;
      }
    }

    public bool IsReconnecting
    {
      get
      {
        return _isReconnecting;
      }
    }

    public DateTime? Started
    {
      get
      {
        return _started;
      }
    }

    public RunnerTargetDetails Target
    {
      get
      {
        return _target;
      }
    }

    public DateTime? Finished
    {
      get
      {
        return _finished;
      }
    }
  }


  /// <summary>
  /// Immutable copy of one StepStatus, taken when its RunnerStatus is built.
  /// </summary>
  public class RunnerStepStatus
  {
    private readonly int _copyBytesPerSecond;
    private readonly int _copyPercent;
    private readonly RunnerException _error;
    private readonly DateTime? _finished;
    private readonly bool _isAborting;
    private readonly bool _isFailed;
    private readonly string _note;
    private readonly string _number;
    private readonly string _output;
    private readonly int? _returnCode;
    private readonly DateTime _started;

    private readonly RunnerStatus _status;
    private readonly string _title;
    private readonly IRunnerStep _step;

    internal RunnerStepStatus(RunnerStatus status, StepStatus source)
    {
      lock (source.Status)
      {
        _status = status;
        _title = source.Title;
        _started = source.Started;
        _returnCode = source.ReturnCode;
        // IsAborting reflects the whole run's Status, not anything specific to this step.
        _isAborting = source.Status.IsAborting;
        _copyPercent = source.CopyPercent;
        _number = source.Number;
        // The bytes-per-second rate is computed at snapshot time and then frozen.
        _copyBytesPerSecond = source.CopyBytesPerSecond;
        _finished = source.Finished;
        _output = source.Output;
        _isFailed = source.IsFailed;
        _error = source.Error;
        _note = source.Note;
        _step = source.Step;
      }
    }

    public RunnerStatus Status
    {
      get
      {
        return _status;
      }
    }

    public IRunnerStep Step
    {
      get
      {
        return _step;
      }
    }

    public string Note
    {
      get
      {
        return _note;
      }
    }

    public int? ReturnCode
    {
      get
      {
        return _returnCode;
      }
    }

    public bool IsAborting
    {
      get
      {
        return _isAborting;
      }
    }

    public int CopyPercent
    {
      get
      {
        return _copyPercent;
      }
    }

    public string Number
    {
      get
      {
        return _number;
      }
    }

    public int CopyBytesPerSecond
    {
      get
      {
        return _copyBytesPerSecond;
      }
    }

    public string Title
    {
      get
      {
        return _title;
      }
    }

    public DateTime Started
    {
      get
      {
        return _started;
      }
    }

    public DateTime? Finished
    {
      get
      {
        return _finished;
      }
    }

    public string Output
    {
      get
      {
        return _output;
      }
    }

    public bool IsFailed
    {
      get
      {
        return _isFailed;
      }
    }

    public RunnerException Error
    {
      get
      {
        return _error;
      }
    }
  }


  public class RunnerTargetDetails
  {
    private readonly string _execDirectory;
    private readonly bool _execDirectoryExists;
    private readonly bool _isDotNetInstalled;
    private readonly OperatingSystemVersion _osVersion;
    private readonly string _targetDirectory;

    internal RunnerTargetDetails(TargetDetails source)
    {
      lock (source.Status)
      {
        _isDotNetInstalled = source.IsDotNetInstalled;
        _osVersion = source.OsVersion;
        _execDirectory = source.ExecDirectory;
        _execDirectoryExists = source.ExecDirectoryExists;
        _targetDirectory = source.TargetDirectory;
      }
    }

    public bool IsDotNetInstalled
    {
      get
      {
        return _isDotNetInstalled;
      }
    }

    public OperatingSystemVersion OsVersion
    {
      get
      {
        return _osVersion;
      }
    }

    public string ExecDirectory
    {
      get
      {
        return _execDirectory;
      }
    }

    public bool ExecDirectoryExists
    {
      get
      {
        return _execDirectoryExists;
      }
    }

    public string TargetDirectory
    {
      get
      {
        return _targetDirectory;
      }
    }
  }
}

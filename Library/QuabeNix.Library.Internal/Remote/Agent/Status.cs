namespace QuabeNix.Remote.Agent
{
  using System;
  using System.Collections.Generic;

  using QuabeNix;

  using JetBrains.Annotations;


  [PublicAPI]
  public enum RunnerStage
  {
    Created,
    Queued,
    Running,
    Copying,
    Aborting,
    Finished
  }


  internal sealed class Status
  {
    private readonly Stack<StepStatus> _parentSteps = new Stack<StepStatus>();
    [NotNull]
    private readonly RemoteRunner _runner;
    private readonly List<StepStatus> _steps = new List<StepStatus>();
    [NotNull]
    private readonly TargetDetails _target;

    [NotNull]
    private StepStatus _currentStep;

    public Status([NotNull] RemoteRunner runner)
    {
      _runner = runner;
      _target = new TargetDetails(this);
      _currentStep = new StepStatus(this, null);
    }

    [NotNull]
    public RemoteRunner Runner
    {
      get
      {
        return _runner;
      }
    }

    [NotNull]
    public TargetDetails Target
    {
      get
      {
        return _target;
      }
    }

    public RunnerStage Stage { get; private set; }

    [CanBeNull]
    public RunnerException Error { get; private set; }

    public DateTime? Started { get; private set; }

    public DateTime? Finished { get; private set; }

    public bool IsReconnecting { get; set; }

    public bool IsAborting
    {
      get
      {
        return Stage == RunnerStage.Aborting;
      }
    }

    public bool IsFinished
    {
      get
      {
        return Stage == RunnerStage.Finished;
      }
    }

    public TimeSpan ElapsedRunTime
    {
      get
      {
        if (!Started.HasValue)
          return TimeSpan.Zero;

        return (Finished ?? DateTime.Now) - Started.Value;
      }
    }

    [NotNull]
    public IEnumerable<StepStatus> Steps
    {
      get
      {
        return _steps;
      }
    }

    [NotNull]
    public StepStatus CurrentStep
    {
      get
      {
        return _currentStep;
      }
    }

    [CanBeNull]
    public StepStatus ParentStep
    {
      get
      {
        return _parentSteps.Count == 0
                 ? null
                 : _parentSteps.Peek();
      }
    }

    /// <summary>Aborting lasts until the run finishes, and a finished run keeps its stage.</summary>
    public void SetStage(RunnerStage stage)
    {
      lock (this)
      {
        if (!IsFinished && !IsAborting)
          Stage = stage;
      }
    }

    public void Start()
    {
      lock (this)
      {
        Started = DateTime.Now;
        SetStage(RunnerStage.Running);
      }
    }

    public void TestAbort()
    {
      if (IsAborting)
        throw new RunnerAbortingException();
    }

    public void StartStep([NotNull] IRunnerStep step)
    {
      lock (this)
      {
        _currentStep = new StepStatus(this, step);
        _steps.Add(_currentStep);
      }
    }

    public void PushStep()
    {
      lock (this)
        _parentSteps.Push(_currentStep);
    }

    public void PopStep()
    {
      lock (this)
        _parentSteps.Pop();
    }

    public void FinishSuccess()
    {
      Finish(null);
    }

    public void FinishError([NotNull] RunnerException error)
    {
      Finish(error);
    }

    private void Finish([CanBeNull] RunnerException error)
    {
      lock (this)
      {
        Error = error;
        Finished = DateTime.Now;
        Stage = RunnerStage.Finished;
      }
    }
  }
}

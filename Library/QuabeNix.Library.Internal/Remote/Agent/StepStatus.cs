/*
 * Mutable record of one step in a run, shared between threads. It holds the step's dotted number,
 * title, timing, file-copy progress, return code, output and final error. The step is created
 * against the owning Status, whose CurrentStep and ParentStep determine its index and number.
 * Individual properties lock the step itself, while the finishing and return-code methods lock the
 * owning Status, which is what RunnerStepStatus locks when it takes a snapshot. Run time adds up
 * across StartRunTime/StopRunTime pairs.
 */
namespace QuabeNix.Remote.Agent
{
  using System;

  using QuabeNix;

  using JetBrains.Annotations;


  internal sealed class StepStatus
  {
    private readonly int _index;
    [NotNull]
    private readonly string _number;
    private readonly Status _status;
    [NotNull]
    private readonly string _title;

    private int _copyPercent;

    private DateTime? _currentRunStart;

    [CanBeNull]
    private RunnerException _error;

    private long _fileBytesCopied;

    private long _fileBytesToCopy;

    private DateTime? _fileCopyStarted;

    private DateTime? _finished;

    private TimeSpan _lastRunTime;

    [NotNull]
    private string _output;
    private string _progressName;
    private int? _returnCode;
    private string _returnMessage;

    private IRunnerStep _step;

    public StepStatus(Status status, [CanBeNull] IRunnerStep step)
    {
      _status = status;
      // The parent is taken from the Status at creation time and never changes afterwards.
      _parentStep = status.ParentStep;

      _index = step == null
                 ? 0
                 : status.CurrentStep.Index + 1;

      if (step != null)
      {
        // Walks up from the current step to the ancestor at this step's level, so the new step is
        // numbered after that sibling rather than after its children. Example: with ParentStep
        // null and current step 2.3, the walk reaches step 2, and the index becomes 3.
        var previous = status.CurrentStep;
        while (previous._parentStep != null && previous._parentStep != status.ParentStep)
          previous = previous._parentStep;

        _index = previous.Index + 1;
      }

      if (_parentStep != null)
      {
        // When the current step is the parent itself, the new step is that parent's first child.
        // For example, under step 2 it becomes 2.1.
        if (status.CurrentStep == _parentStep)
          _index = 1;
      }

      if (Index > 0)
      {
        // The number is the parent's number plus a dot plus the index, or just the index at top
        // level.
        _number = _parentStep == null
                    ? ""
                    : _parentStep.Number + ".";

        _number += _index.AsString();
      }

      _title = step == null
                 ? ""
                 : step.Title;

      _step = step;
    }

    /// <summary>
    /// Started is fixed at construction time.
    /// </summary>
    private readonly DateTime _started = DateTime.Now;

    private readonly StepStatus _parentStep;

    public string Note { get; private set; }

    public int Index
    {
      get
      {
        return _index;
      }
    }

    public int CopyBytesPerSecond
    {
      get
      {
        lock (this)
        {
          if (!FileCopyStarted.HasValue)
            return 0;

          double seconds = FileCopyStarted.Value.Elapsed().TotalSeconds;
          if (seconds.AsInt() == 0)
            return 0;

          return (FileBytesCopied / seconds).AsInt();
        }
      }
    }

    public string ProgressName
    {
      get
      {
        return _progressName;
      }
      set
      {
        lock (this)
          _progressName = value;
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
        lock (this)
          return _finished;
      }
      set
      {
        lock (this)
          _finished = value;
      }
    }

    [NotNull]
    public string Number
    {
      get
      {
        return _number;
      }
    }

    [NotNull]
    public string Title
    {
      get
      {
        return _title;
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

    [NotNull]
    public string Output
    {
      get
      {
        lock (this)
          return _output;
      }
      private set
      {
        lock (this)
          _output = value;
      }
    }

    public long FileBytesCopied
    {
      get
      {
        lock (this)
          return _fileBytesCopied;
      }
      set
      {
        lock (this)
        {
          _fileBytesCopied = value;
          // Recomputes the percentage on every update, multiplying in long before dividing; for
          // example, 750 of 1000 gives 75. A total of zero gives 0. Set FileBytesToCopy first,
          // because setting the total resets the percentage.
          _copyPercent = FileBytesToCopy == 0
                           ? 0
                           : (int) ((FileBytesCopied*100L)/FileBytesToCopy);
        }
      }
    }

    public long FileBytesToCopy
    {
      get
      {
        lock (this)
          return _fileBytesToCopy;
      }
      set
      {
        lock (this)
        {
          _fileBytesToCopy =
            value;

          // A new total resets the percentage until FileBytesCopied is set again.
          _copyPercent = 0;
        }
      }
    }

    public int? ReturnCode
    {
      get
      {
        lock (this)
          return _returnCode;
      }
      private set
      {
        lock (this)
          _returnCode = value;
      }
    }

    public string ReturnMessage
    {
      get
      {
        lock (this)
          return _returnMessage;
      }
      private set
      {
        lock (this)
          _returnMessage = value;
      }
    }


    public DateTime? FileCopyStarted
    {
      get
      {
        lock (this)
          return _fileCopyStarted;
      }
      set
      {
        lock (this)
          _fileCopyStarted = value;
      }
    }

    public int CopyPercent
    {
      get
      {
        lock (this)
          return _copyPercent;
      }
    }

    public Status Status
    {
      get
      {
        return _status;
      }
    }

    public TimeSpan ElapsedRunTime
    {
      // Adds the completed intervals to the open interval, with the open interval's milliseconds
      // stripped. For example, 10 s already recorded plus 3.4 s running gives 13 s.
      get
      {
        if (!_currentRunStart.HasValue)
          return _lastRunTime;

        return _lastRunTime + _currentRunStart.Value.Elapsed().StripMilliseconds();
      }
    }

    public bool IsFailed { get; set; }

    public IRunnerStep Step
    {
      get
      {
        return _step;
      }
    }

    public void ClearCopyDetails()
    {
      // Clears the total first and then the copied count, so the percentage ends at 0. The rate
      // then reads 0 because FileCopyStarted is null.
      lock (Status)
      {
        FileBytesToCopy = 0;
        FileBytesCopied = 0;
        FileCopyStarted = null;
      }
    }

    private void Finish()
    {
      Finished = DateTime.Now;
    }

    public void FinishError(RunnerException stepError, StepErrorMode errorMode)
    {
      lock (Status)
      {
        _error = stepError;
        if (errorMode == StepErrorMode.StopProcess)
          IsFailed = true;

        Finish();
      }
    }

    public void FinishSuccess(string note = "")
    {
      lock (Status)
      {
        Finish();
        Note = note;
      }
    }

    /// <summary>
    /// Clears the return code to null and sets the output and message to empty strings.
    /// </summary>
    public void ResetOutput()
    {
      _returnCode = null;
      _output = "";
      _returnMessage = "";
    }

    public void SetReturnCode(int code, string message, string output)
    {
      // The Status lock makes the code, message and output change together as seen by a snapshot.
      lock (_status)
      {
        ReturnCode =
          code;

        ReturnMessage = message;
        Output = output;
      }
    }

    public void StartRunTime()
    {
      // Calling this again before StopRunTime restarts the open interval, and the earlier
      // unrecorded time is dropped.
      lock (this)
        _currentRunStart = DateTime.Now;
    }

    public void StopRunTime()
    {
      lock (this)
      {
        // Adds the open interval to the total without stripping milliseconds. A call with no open
        // interval only clears it.
        if (_currentRunStart.HasValue)
          _lastRunTime += _currentRunStart.Value.Elapsed();

        _currentRunStart = null;
      }
    }
  }
}

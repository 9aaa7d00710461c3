namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using QuabeNix.Diagnostics;
    using QuabeNix.Remote.Agent;

    /// <summary>
    /// A step of a running computer, as its runner last reported it.
    /// </summary>
    internal sealed class RunningDeploymentComputerStep
    {
        internal RunningDeploymentComputerStep([NotNull] RunningDeploymentComputer computer)
        {
            Computer = computer;
        }

        [NotNull]
        internal RunningDeploymentComputer Computer { get; }

        internal string Number { get; private set; }

        internal string Title { get; private set; }

        internal int? ReturnCode { get; private set; }

        internal string Output { get; private set; }

        internal bool IsFailed { get; private set; }

        [NotNull]
        internal Error Error { get; private set; } = Error.Empty;

        internal DateTime Started { get; private set; }

        internal DateTime? Finished { get; private set; }

        /// <summary>
        /// Takes the runner's status of the step; tells whether anything changed.
        /// </summary>
        internal bool Refresh([NotNull] RunnerStepStatus status)
        {
            var error = Error.Create(status.Error);
            var isChanged = Number != status.Number || Title != status.Title || ReturnCode != status.ReturnCode || Output != status.Output
                || IsFailed != status.IsFailed || Error.Message != error.Message || Started != status.Started || Finished != status.Finished;
            Number = status.Number;
            Title = status.Title;
            ReturnCode = status.ReturnCode;
            Output = status.Output;
            IsFailed = status.IsFailed;
            Error = error;
            Started = status.Started;
            Finished = status.Finished;
            return isChanged;
        }

        public override string ToString()
        {
            return "{0} {1}".FormatWith(Number, Title);
        }
    }
}

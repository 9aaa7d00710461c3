namespace QuabeNix.QA
{
    using System;

    /// <summary>
    /// A command of the QA automation host. It runs on the host's thread and reaches the windows through Invoke.
    /// </summary>
    public abstract class QAConsoleCommand
    {
        /// <summary>
        /// What the command reports to the caller.
        /// </summary>
        [CanBeNull]
        public object Result { get; set; }

        public void DoExecute()
        {
            Execute();
        }

        protected abstract void Execute();

        /// <summary>
        /// Runs the action on the UI thread and waits for it.
        /// </summary>
        protected void Invoke([NotNull] Action action)
        {
            ViewModelThreads.Invoke(action);
        }
    }
}

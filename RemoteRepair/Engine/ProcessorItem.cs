using System;
using System.Diagnostics;

using QuabeNix.Diagnostics;

namespace QuabeNix.RemoteRepair.Engine
{
    /// <summary>
    /// Represents an item in a collection that can be run in a processor.
    /// </summary>
    internal abstract class ProcessorItem
    {
        /// <summary>
        /// When overridden in a derived class, executes the logic for the processor item.
        /// </summary>
        protected abstract void Execute();

        /// <summary>
        /// When overridden in a derived class, gets the help topic path.
        /// </summary>
        protected internal abstract string GetHelpTopic();

        /// <summary>
        /// When overridden in a derived class, gets the title representing the processor item.
        /// </summary>
        protected internal abstract string GetTitle();

        /// <summary>
        /// When overridden in a derived class, cleans-up the logic for the processor item.
        /// </summary>
        protected internal virtual void Cleanup()
        {
        }

        /// <summary>
        /// Gets the exception that occurred. This value is null if running did not cause an exception.
        /// </summary>
        [CanBeNull]
        internal Exception Error
        {
            // Error is only ever set by Run, from the exception that Execute threw.
            [DebuggerNonUserCode]
            get;
            [DebuggerNonUserCode]
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether running has finished.
        /// </summary>
        internal bool Finished
        {
            // True once Run has returned, whether Execute succeeded or threw. It means "done", not
            // "passed"; check Error for the outcome.
            [DebuggerNonUserCode]
            get;
            [DebuggerNonUserCode]
            private set;
        }

        /// <summary>
        /// Runs the logic for the processor item.
        /// </summary>
        internal void Run()
        {
            // Every exception from Execute is caught and stored rather than rethrown, so one
            // failing item never stops the caller. Error is assigned before Finished.
            try
            {
                // run logic
                Execute();
            }
            catch (Exception ex)
            {
                // error occurred, save exception
                Error = ex;

                // log exception
                Log.Current.Debug(ex);
            }

            // mark as finished
            Finished = true;
        }
    }
}

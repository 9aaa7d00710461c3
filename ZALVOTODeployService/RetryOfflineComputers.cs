using System;
using QuabeNix.Service;

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// Deploys again to the computers of the retry queue whose next try is due.
    /// </summary>
    internal sealed class RetryOfflineComputers : ServiceThread
    {
        public RetryOfflineComputers()
            : base(TimeSpan.FromMinutes(1d))
        {
        }

        protected override void Execute()
        {
            RetryQueueComputer.RetryDue();
        }
    }
}

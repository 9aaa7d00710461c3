using System;
using QuabeNix.Diagnostics;
using QuabeNix.Service;

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// Runs each queued deployment on a thread of its own.
    /// </summary>
    internal sealed class RunQueuedDeployments : ServiceThread
    {
        public RunQueuedDeployments()
            : base(TimeSpan.FromSeconds(5d))
        {
        }

        protected override void Execute()
        {
            foreach (DeploymentId id in Deployment.GetIdsByStatus(DeploymentStatus.Queued))
            {
                RunningDeployment deployment;
                try
                {
                    deployment = RunningDeployment.Start(id);
                }
                catch (Exception exception)
                {
                    Log.Current.Error(exception);
                    RunningDeployment.Finish(id);
                    continue;
                }

                Threads.StartBackgroundThread(deployment.Run, "Deployment " + id);
            }
        }
    }
}

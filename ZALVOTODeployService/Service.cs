/*
 * Windows service that starts the server on start and stops it on stop. A start failure is logged
 * and rethrown, so the service fails to start.
 */
using System;
using System.ServiceProcess;
using QuabeNix.Diagnostics;

namespace QuabeNix.ZALVOTODeploy
{
    internal sealed class Service : ServiceBase
    {
        protected override void OnStart(string[] args)
        {
            try { Server.Start(); }
            catch (Exception exception)
            {
                Log.Current.Error(exception, "Error starting ZALVOTO Deploy Service");
                throw;
            }
        }

        protected override void OnStop()
        {
            Server.Stop();
        }
    }
}

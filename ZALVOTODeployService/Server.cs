namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using QuabeNix.Data;
    using QuabeNix.Data.SQLite;
    using QuabeNix.Diagnostics;
    using QuabeNix.Remote.Agent;
    using QuabeNix.Service;

    internal static class Server
    {
        private static Thread StartupThread { get; set; }
        private static bool _isRunning;

        public static bool IsAlive
        {
            get
            {
                return StartupThread.IsAlive || ServiceThread.IsAlive;
            }
        }

        private static void AbortPriorRunningDeployment(DeploymentId deploymentId)
        {
            Log.Current.Info("Aborting unfinished deployment " + deploymentId);
            using (var cn = DatabaseManager.Current.NewDatabase(readOnly: true))
            using (var tr = cn.BeginTransaction())
            {
                var deployment = DeploymentDataManager.Current.Open(deploymentId);
                deployment?.Computers.ForEach(
                    item => { DeploymentComputerDataManager.Current.Abort(item); });
                cn.Execute("update Deployments set Status = 'Finished', Finished = @1, Started = coalesce(Started, @1) where DeploymentId = @0", deploymentId, DateTime.Now);

                tr.Commit();
            }

            using (var cn = DatabaseManager.Current.NewDatabase(readOnly: true))
            {
                cn.Execute(@"
                    update DeploymentComputers 
                    set Stage = 'Finished', Error = @1, Ended = @2, Started = coalesce(Started, @2)
                    where DeploymentId = @0 and Stage != 'Finished'",
                    deploymentId, Error.Create(new AbortedException()), DateTime.Now);
            }
        }
        private static void AbortUnfinishedDeployments()
        {
            try
            {
                Deployment.GetIdsByStatus(DeploymentStatus.Running)
                    .ForEach(AbortPriorRunningDeployment);

                using (var cn = DatabaseManager.Current.NewDatabase(readOnly: true))
                {
                    cn.Execute("update deploymentcomputers set stage = 'Finished' where stage != 'Finished' and deploymentid in (select deploymentid from deployments where finished is not null)");
                }
            }
            catch (Exception ex)
            {
                Log.Current.Error(ex);
            }
        }

        private static void BackgroundDatabaseBackupCompression()
        {
            try
            {
                DatabaseManager.Current.CompressBackupFiles(new Version(2, 3));
            }
            catch (Exception ex)
            {
                Log.Current.Error(ex);
            }
        }

        public static void Start()
        {
            _isRunning = true;
            StartupThread = Threads.StartBackgroundThread(Startup, "Server Startup Thread");
        }

        private static void Startup()
        {
            WaitForDatabaseSchema();

            if (_isRunning)
            {
                AbortUnfinishedDeployments();
                ServiceThread.Start();
            }
        }

        public static void Stop()
        {
            _isRunning = false;
            ServiceThread.Stop();
        }

        private static void VerifyWriteAccessToDatabaseDirectory()
        {
            var temporaryFile = DatabaseManager.Current.FileName + "." + Guid.NewGuid();
            File.WriteAllText(temporaryFile, DatabaseManager.Current.FileName);
            File.Delete(temporaryFile);
        }

        private static void WaitForDatabaseSchema()
        {
            try
            {
                DatabaseSettings.Initialize("");
                VerifyWriteAccessToDatabaseDirectory();
                while (_isRunning && DatabaseManager.Current.IsNotReady)
                {
                    SqliteConnection.ClearAllPools();
                    Thread.Sleep(TimeSpan.FromSeconds(5));
                }
            }
            catch (Exception ex)
            {
                Log.Current.Error(ex);
                Process.GetCurrentProcess().Kill();
            }

            Threads.StartBackgroundThread(BackgroundDatabaseBackupCompression, "Compress Database Backups");
        }
    }
}

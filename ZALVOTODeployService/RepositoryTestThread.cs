/*
 * Runs every five seconds and tests the repository settings while a test is requested, or else
 * once five minutes have passed since the last test. A change of the testing flag wakes the thread
 * at once.
 */
using System;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.Service;

namespace QuabeNix.ZALVOTODeploy
{
    internal sealed class RepositoryTestThread : ServiceThread
    {
        #region RepositoryTestThread

        private DateTime _lastRun = DateTime.Now;

        public RepositoryTestThread()
            : base(TimeSpan.FromSeconds(5d))
        {
            RepositorySettings.Current.StartTesting(true);
            RepositorySettings.Current.IsTesting.Changed.Published += delegate { RunImmediately(); };
        }

        #endregion

        #region ServiceThread

        protected override void Execute()
        {
            if (RepositorySettings.Current.IsTesting.Value || _lastRun.Elapsed().TotalMinutes >= 5d)
            {
                // Stamped before Test runs, so a test that throws still waits for the next
                // interval.
                _lastRun = DateTime.Now;
                RepositorySettings.Current.Test();
            }
        }

        #endregion
    }
}

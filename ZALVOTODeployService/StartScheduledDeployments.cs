/*
 * Polls once per second for schedules whose next run falls in the window since the previous poll,
 * and creates their deployments. The cached schedule list is reloaded every five minutes and
 * patched per schedule when change events arrive. Both paths and the poll hold the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Diagnostics;
using QuabeNix.ZALVOTODeploy.Packages;
using QuabeNix.Service;

namespace QuabeNix.ZALVOTODeploy
{
    internal class StartScheduledDeployments : ServiceThread
    {
        /// <summary>
        /// Starts at DateTime.MinValue, so the first poll loads all schedules.
        /// </summary>
        private DateTime _lastRefresh;
        private DateTime _packageStartWindow = DateTime.Now;
        private readonly List<Schedule> _schedules = new List<Schedule>();

        public StartScheduledDeployments()
            : base(TimeSpan.FromSeconds(1d))
        {
            Schedule.ScheduleDeleted.Published += ScheduleChanged;
            Schedule.ScheduleInserted.Published += ScheduleChanged;
            Schedule.ScheduleUpdated.Published += ScheduleChanged;
        }

        private void ScheduleChanged(ScheduleId scheduleId)
        {
            lock (_schedules)
            {
                _schedules.RemoveWhere(delegate(Schedule item) { return item.ScheduleId == scheduleId; });
                Schedule schedule = Schedule.Open(scheduleId);

                // Deleted or disabled schedules are removed from the cache and not added back.
                if (schedule != null && schedule.IsEnabled) { _schedules.Add(schedule); }
            }
        }

        protected override void Execute()
        {
            lock (_schedules)
            {
                Schedule.PublishChanges();
                if (_lastRefresh.Elapsed().TotalMinutes >= 5d)
                {
                    _schedules.ResetWith(Schedule.OpenAll());
                    _lastRefresh = DateTime.Now;
                }

                var dtNow = DateTime.Now;
                foreach (Schedule schedule in _schedules.ToList())
                {
                    // A failure in one schedule is logged as a warning and does not stop the
                    // others.
                    try
                    {
                        // For example, a window from 10:00:00.001 to 10:00:01 catches a run due at
                        // 10:00:00.500.
                        DateTime nextRun = schedule.GetNextRun(_packageStartWindow);
                        if (nextRun.IsInRange(_packageStartWindow, dtNow)) { StartSchedule(schedule); }
                    }
                    catch (Exception exception) { Log.Current.Warning(exception); }
                }
                // The next window begins 1 ms after this poll's time, so consecutive windows do
                // not overlap.
                _packageStartWindow = dtNow.AddMilliseconds(1d);
            }
        }

        private static void StartSchedule([NotNull] Schedule schedule)
        {
            // Free-mode licenses never start scheduled deployments.
            if (License.ProductLicense.Current.IsFreeMode) { return; }
            Start(schedule);
        }

        private static void Start([NotNull] Schedule schedule)
        {
            try
            {
                foreach (Deployment deployment in Deployment.Create(schedule))
                {
                    Log.Current.Debug("Starting Schedule {0} Package {1} {2}", schedule.ScheduleId, deployment.PackageId, deployment.PackagePath);
                    // A deployment without targets is created but never saved.
                    if (deployment.Targets.IsNotEmpty()) { deployment.Save(); }
                }
                // The schedule's last error is cleared on success or set from the exception, so a
                // failure is recorded on the schedule rather than escaping the poll.
                Schedule.SetLastError(schedule.ScheduleId, Error.Empty);
            }
            catch (Exception exception)
            {
                Log.Current.Error(exception);
                Schedule.SetLastError(schedule.ScheduleId, Error.Create(exception));
            }
        }
    }
}

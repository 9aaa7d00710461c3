/*
 * QA console commands that read the schedule list and wait for a schedule to run.
 * GetScheduleListCommand reads the first ScheduleList control on the UI thread through Invoke. It
 * returns either the visible row count or the selected schedule's id and negated next-run value.
 * Commands deriving from GetScheduleSelectorCommand look up a schedule by their Id property and
 * fail when it is not found. WaitScheduleCommand uses that lookup, then polls the schedule's
 * deployments for a new one.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Threading;
using QuabeNix.ZALVOTODeploy.Schedules;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.QA.Schedules {
    [PublicAPI, LocalizationRequired(false)]
    internal class GetScheduleListCommand : QAConsoleCommand {
        /// <summary>
        /// Used to request the count
        /// </summary>
        public bool Count { get; set; }

        protected override void Execute() {
            var list = FindControl<ScheduleList>(0);

            // With Count set, the selection is ignored and only the row count is returned.
            if (Count) {
                Result = Invoke(() => list.VisibleRowCount);
            } else {
                // An empty selection is reported with a readable error instead of failing later on
                // the selected item.
                if (Invoke(() => list.SelectedItems.IsEmpty())) {
                    throw new Exception("No schedule is selected in list");
                }

                var selectedSchedule = Invoke(() => (ScheduleViewModel) list.SelectedItem);
                dynamic result = new ExpandoObject();
                result.Id = selectedSchedule.Id;
                result.NextRunElapsed = -selectedSchedule.NextRunElapsed;
                Result = result;
            }
        }
    }

    [LocalizationRequired(false)]
    internal abstract class GetScheduleSelectorCommand : QAConsoleCommand {
        /// <summary>
        /// Used for selector
        /// </summary>
        public ScheduleId Id { get; set; }

        protected ScheduleViewModel GetSchedule() {
            var schedule = ScheduleViewModel.Get(Id);
            if (schedule == null) {
                throw new Exception($"Cannot find schedule {Id?.ToString()}");
            }

            return schedule;
        }
    }

    [LocalizationRequired(false)]
    internal class WaitScheduleCommand : GetScheduleSelectorCommand {
        protected override void Execute() {
            var schedule = GetSchedule();
            // Max over an empty sequence of ids gives null, which the loop treats as no earlier
            // deployment.
            var originalMax = DeploymentViewModel.AllDeployments
                                                 .Where(item => item.Schedule == schedule)
                                                 .Select(item => item.Id)
                                                 .Max();
            var startTime = DateTime.Now;

            // Polls every 100 ms for up to 30 seconds. A higher id than before, or a first id when
            // there was none, counts as the schedule having started.
            while (startTime.Elapsed().TotalSeconds < 30) {
                var newMax = DeploymentViewModel.AllDeployments.Where(item => item.Schedule == schedule)
                                                .Select(item => item.Id)
                                                .Max();
                if (originalMax == null && newMax != null) {
                    return; // new one found
                }

                if (originalMax != null && newMax != null && newMax.AsInt() > originalMax.AsInt()) {
                    return; // new one found
                }

                Thread.Sleep(100);
            }

            throw new Exception("Schedule didn't start");
        }
    }
}

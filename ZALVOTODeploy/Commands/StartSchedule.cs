using System;
using QuabeNix.CommandLine;
using QuabeNix.Diagnostics;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    /// <summary>
    /// Starts a schedule's deployment now, as the service does when the schedule is due ("schedule=N" of
    /// older versions becomes "-ScheduleId N").
    /// </summary>
    internal class StartSchedule : CommandLineCommand
    {
        public int ScheduleId { get; set; }

        protected override void Execute()
        {
            Schedule schedule = Schedule.Open(new ScheduleId(ScheduleId));
            if (schedule == null)
            {
                throw new ItemNotFoundException("Schedule not found: {0}".FormatWith(ScheduleId));
            }

            try
            {
                foreach (Deployment deployment in Deployment.Create(schedule))
                {
                    if (deployment.Targets.IsNotEmpty())
                    {
                        deployment.Save();
                        Console.WriteLine("Deployment {0} queued: {1}", deployment.Id, deployment.PackagePath);
                    }
                }

                Schedule.SetLastError(schedule.ScheduleId, Error.Empty);
            }
            catch (Exception exception)
            {
                Schedule.SetLastError(schedule.ScheduleId, Error.Create(exception));
                throw;
            }
        }
    }
}

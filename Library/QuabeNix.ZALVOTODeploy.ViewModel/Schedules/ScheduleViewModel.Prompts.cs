namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Diagnostics;
    using QuabeNix.ZALVOTODeploy.Deployments;

    /// <summary>
    /// The schedule commands that ask the user first: attach schedules to packages, detach or delete them, start one now.
    /// </summary>
    public sealed partial class ScheduleViewModel
    {
        /// <summary>
        /// Attach Schedule: the user chooses schedules among those not yet attached, and the packages are attached to each.
        /// </summary>
        [NotNull]
        public static List<ScheduleViewModel> PromptAttachSchedules([NotNull] IReadOnlyCollection<PackageViewModel> packages)
        {
            var alreadyAttached = AllSchedules.Where(item => packages.All(package => item.Model.PackageIds.Contains(package.Id.Value))).ToList();
            var args = new CommandHandlers.PromptForSchedulesEventArgs(alreadyAttached);
            CommandHandlers.OnPromptForSchedules.Publish(args);
            var chosen = args.Schedules.Except(alreadyAttached).ToList();
            chosen.ForEach(item => item.AttachPackages(packages));
            if (chosen.Count > 0)
            {
                packages.ForEach(item => item.OnAttachSchedulesFinished.Publish(chosen));
            }

            return chosen;
        }

        /// <summary>
        /// Detach Schedule: the user detaches the schedules from the package, or deletes them.
        /// </summary>
        public static void PromptDetachSchedules([NotNull] PackageViewModel package, [NotNull] IEnumerable<ScheduleViewModel> schedules)
        {
            var args = new CommandHandlers.PromptDeleteOrDetachSchedulesArgs(schedules);
            if (args.Schedules.Count == 0)
            {
                return;
            }

            CommandHandlers.OnPromptDeleteOrDetachSchedules.Publish(args);
            if (args.AllowDelete)
            {
                Delete(args.Schedules);
            }
            else if (args.AllowDetach)
            {
                args.Schedules.ForEach(item => item.DetachPackages(new[] { package }));
            }
        }

        /// <summary>
        /// Deletes the schedules once the user allows it.
        /// </summary>
        public static void PromptDelete([NotNull] IEnumerable<ScheduleViewModel> schedules)
        {
            var args = new CommandHandlers.PromptAllowSchedulesArgs(schedules);
            CommandHandlers.OnPromptDeleteSchedules.Publish(args);
            if (args.Allow)
            {
                Delete(args.Schedules);
            }
        }

        /// <summary>
        /// Start Schedule: queues a deployment of each of the schedule's packages now, as the service does when it runs it:
        /// none without targets, and the start's error is recorded as the schedule's last error.
        /// </summary>
        public void StartNow()
        {
            try
            {
                Deployment.Create(Model).Where(item => item.Targets.IsNotEmpty()).ToList().ForEach(item => item.Save());
                Schedule.SetLastError(Model.ScheduleId, Error.Empty);
            }
            catch (Exception exception)
            {
                Log.Current.Error(exception);
                Schedule.SetLastError(Model.ScheduleId, Error.Create(exception));
            }

            DeploymentViewModel.Refresh();
        }
    }
}

/*
 * Adds a Yes/No confirmation to the delete-schedules command. During view-model event
 * initialisation it subscribes to OnPromptDeleteSchedules. The handler sets Allow, and shows the
 * wait pointer, only when the user answers Yes.
 */
using System;
using System.Linq;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.ZALVOTODeploy;
namespace QuabeNix.ZALVOTODeploy.Schedules {
    internal static class SchedulePrompts {
        private static void PromptDeleteSchedulesOnPublished(ScheduleViewModel.CommandHandlers.PromptAllowSchedulesArgs args) {
            // The id is used as a fallback label only when exactly one schedule is passed. With
            // several, the key stays empty.
            var scheduleKey = args.Schedules.Count() == 1 ? args.Schedules.First().Id.AsString() : string.Empty;
            // A single schedule named "Nightly" shows "Nightly". If that schedule has an empty
            // name, its id is shown instead.
            var scheduleName = scheduleKey != string.Empty && args.Schedules.First().Name.IsNotEmpty() ? args.Schedules.First().Name : scheduleKey;
            // Plural picks the multiple-schedule text from the count. No is the default button.
            if ((Prompt.YesNo((DeployAppStrings.Prompt_Delete_Single_Schedule.FormatWith(scheduleName)).Plural(DeployAppStrings.Prompt_Delete_Multiple_Schedules,
                args.Schedules.Count()), MessageBoxResult.No)) != MessageBoxResult.Yes) {
                // The handler returns without setting Allow.
                return;
            }
            Prompt.ShowWaitPointer();
            args.Allow = true;
        }
        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer() {
            ScheduleViewModel.CommandHandlers.OnPromptDeleteSchedules.Published += PromptDeleteSchedulesOnPublished;
        }
    }
}

/*
 * Asks whether schedules should be deleted or only detached, and records the answer on the
 * arguments object that came with the prompt request. The dialog opens on the application's active
 * window when OnPromptDeleteOrDetachSchedules is published, and the status text is worded from the
 * number of schedules and distinct packages involved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Schedules {

  public partial class DeleteOrDetachSchedulesPrompt : AAWindow {

    public List<ScheduleViewModel> Schedules { get; } = new List<ScheduleViewModel>();

    /// <summary>
    /// The only channel back to the requester: buttons set flags on it, and Cancel leaves them as
    /// they were.
    /// </summary>
    private readonly ScheduleViewModel.CommandHandlers.PromptDeleteOrDetachSchedulesArgs Args;

    private DeleteOrDetachSchedulesPrompt() {
      InitializeComponent();
    }

    private DeleteOrDetachSchedulesPrompt([NotNull] ScheduleViewModel.CommandHandlers.PromptDeleteOrDetachSchedulesArgs args) : this() {
      Args = args;
      Schedules.AddRange(args.Schedules);

      // The id is used only for a single schedule; the name falls back to it when the name is
      // empty.
      var scheduleId = Schedules.Count() == 1 ? Schedules.First().Id.AsString() : string.Empty;
      var scheduleName = scheduleId != string.Empty && Schedules.First().Name.IsNotEmpty() ? Schedules.First().Name : scheduleId;
      var packages = Schedules.SelectMany(item => item.Packages);
      // Packages shared by several schedules count once; two schedules that both hold package P
      // give 1, so the single-package wording names P.
      var packageCount = Schedules.SelectMany(item => item.Packages).Distinct().Count();
      var packageName = packageCount == 1 ? packages.First().PackageDetailsViewModel.Name : string.Empty;

      if (Schedules.Count == 1) {
        if (packageCount == 1) {
          CurrentStatusBlock.Text = DeployAppStrings.Schedule_Detach_Status_Single_Schedule_Single_Package.FormatWith(scheduleName, packageName);
        }
        else {
          CurrentStatusBlock.Text = DeployAppStrings.Schedule_Detach_Status_Single_Schedule_Multiple_Packages.FormatWith(scheduleName, packageCount);
        }
      }
      else {
        if (packageCount == 1) {
          CurrentStatusBlock.Text = DeployAppStrings.Schedule_Detach_Status_Multiple_Schedules_Single_Package.FormatWith(Schedules.Count, packageName);
        }
        else {
          CurrentStatusBlock.Text = DeployAppStrings.Schedule_Detach_Status_Multiple_Schedules_Multiple_Packages.FormatWith(Schedules.Count, packageCount);
        }
      }

      // Chooses between the singular and plural title strings by the schedule count.
      Title = Schedules.Count.ToString(DeployAppStrings.Detach_Schedule_Single, DeployAppStrings.Detach_Schedule_Multiple);
    }


    private void CancelButton_Click(object sender, RoutedEventArgs e) {
      Close();
    }


    private void DeleteButton_Click(object sender, RoutedEventArgs e) {
      Args.AllowDelete = true;
      Close();
    }

    private void DetachButton_Click(object sender, RoutedEventArgs e) {
      Args.AllowDetach = true;
      Close();
    }

    private static void Open(ScheduleViewModel.CommandHandlers.PromptDeleteOrDetachSchedulesArgs args) {
      new DeleteOrDetachSchedulesPrompt(args).ShowDialog(Application.ProductApplication.ActiveWindow);
    }

    [ViewModelEventInitializer]
    private static void ViewModelEventInitializer() {
      ScheduleViewModel.CommandHandlers.OnPromptDeleteOrDetachSchedules.Published += Open;
    }
  }
}

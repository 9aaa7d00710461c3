/*
 * Hosts the schedules list page and connects it to app-wide schedule events. Static handlers,
 * registered once through ViewModelEventInitializer, react when schedules are created, duplicated
 * or requested for selection. Selection requests first move the main window to the schedules node
 * and then publish through a static publisher that every page instance subscribes to in its
 * constructor, so the embedded list jumps to those schedules. The page also drives the sidebar
 * from the current selection, gates and runs Deploy Once, and exports the list to a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Authentication;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Dialogs;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy.Deployments;

namespace QuabeNix.ZALVOTODeploy.Schedules
{

  [PageControl(typeof(AllSchedulesViewModel))]
  internal sealed partial class AllSchedulesPage : AAUserControl, IReportSourceProvider
  {

    /// <summary>
    /// Shared by all instances, so a selection published before a page exists is not replayed to
    /// it.
    /// </summary>
    [NotNull]
    private static readonly NotifyPublisher<IEnumerable<ScheduleViewModel>> _selectSchedules = new NotifyPublisher<IEnumerable<ScheduleViewModel>>();

    public AllSchedulesPage()
    {
      InitializeComponent();
      SelectSchedules.Subscribe(SelectSchedulesPublished);
      SelectedSchedules.Changed.Subscribe(SelectedSchedules_Changed);
    }

    /// <summary>
    /// Shows the sidebar for no schedule, several or one.
    /// </summary>
    private void SelectedSchedules_Changed(object sender, NotifyListChangedEventArgs<ScheduleViewModel> e) {
      // The three conditions are disjoint and cover every count, so exactly one sidebar panel is
      // visible at a time.
      NoSelection.Visibility = SelectedSchedules.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
      MultipleSelection.Visibility = SelectedSchedules.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
      SingleSelection.Visibility = SelectedSchedules.Count == 1 ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Null whenever the main window shows another page, which makes the static handlers below do
    /// nothing then.
    /// </summary>
    public static AllSchedulesPage CurrentMainWindowPage => App.MainWindow.CurrentPage as AllSchedulesPage;
    public SelectedSchedulesCollection SelectedSchedules => List.SelectedSchedules;
    [NotNull] public static INotifySubscriber<IEnumerable<ScheduleViewModel>> SelectSchedules => _selectSchedules;

    bool IPrintSourceProviderBase.CanPrint => false;
    IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources => PrintableControl.EmptyPrintSources;

    void IPrintSourceProviderBase.InvalidatePrintSource() {
      ( (IPrintSourceProviderBase) List )?.InvalidatePrintSource();
    }


    /// <summary>
    /// Reports are taken from the embedded list, not from the page itself.
    /// </summary>
    IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders => new[] { List };


    public void GotoSchedule(ScheduleViewModel schedule) {
      List.List.SelectedSchedule = schedule;
    }

    [ViewModelEventInitializer]
    private static void ViewModelEventInitializer() {
      ScheduleViewModel.CommandHandlers.OnDuplicateSchedulesFinished.Published += OnDuplicateSchedulesFinished_Published;
      ScheduleViewModel.CommandHandlers.OnCreateScheduleFinished.Published += OnCreateScheduleFinished_Published;
      AllSchedulesViewModel.OnSelectSchedules.Published += OnSelectSchedulesOnPublished;
    }

    private static void OnCreateScheduleFinished_Published(ScheduleViewModel schedule) {
      // The new schedule is selected only if this page is the one on screen.
      CurrentMainWindowPage?.List.List.GotoSchedules(new[] { schedule });
    }

    private static void OnDuplicateSchedulesFinished_Published(IEnumerable<ScheduleViewModel> schedules) {
      CurrentMainWindowPage?.List.List.GotoSchedules(schedules.ToArray());
    }

    private static void OnSelectSchedulesOnPublished(IEnumerable<ScheduleViewModel> scheduleViewModels) {
      // Navigation comes before publishing, so subscribed pages receive the selection only after
      // the window has moved to the schedules node.
      App.MainWindow.GotoNode(AllSchedulesViewModel.Current.Node);
      _selectSchedules.Publish(scheduleViewModels);
    }

    private void SelectSchedulesPublished(IEnumerable<ScheduleViewModel> schedules) {
      List.List.GotoSchedules(schedules.ToArray());
    }

    private void DeployOnce_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e) {
      e.Handled = true;
      // Defaults to disabled, so each early exit below leaves the command unavailable.
      e.CanExecute = false;

      if (License.ProductLicenseViewModel.Current.IsNotEnterpriseMode) {
        return;
      }

      // Only the first selected schedule is checked; for example, two selected schedules enable
      // the command if the first one's packages can all deploy.
      var schedule = SelectedSchedules.First;
      var packages = schedule?.Packages;

      if (schedule != null && packages.IsNotEmpty()) {

        if (packages.All(pkg => pkg.CanDeploy)) {
          e.CanExecute = true;
        }
      }
    }

    private void DeployOnce_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
      try {
        Prompt.ShowWaitPointer();
        e.Handled = true;

        // This matches the schedule checked in DeployOnce_CanExecute; a null or empty result opens
        // no window.
        var deployments = SelectedSchedules.FirstOrDefault()?.CreateDeployOnceDeployments();
        if (deployments.IsNotEmpty()) {
          DeploymentWindow.Open(deployments, false);
        }
      }
      catch (Exception ex) {
        Prompt.Warning(ex);
      }
    }

    /// <summary>
    /// The main window's Export...: the list's schedules (ScheduleList's export handlers) to a file of the list's types.
    /// </summary>
    private void Export_Executed(object sender, ExecutedRoutedEventArgs e) {
      e.Handled = true;
      try {
        // The settings object is disposed after the dialog, even if export throws.
        using (var settings = this.Settings()) {
          var save = new SaveDialog(settings, DeployAppStrings.Dialog_Title_Export);
          save.FileTypes.AddRange(OutputManager.GetExportFileTypes(List.List));
          var fileName = save.SelectFile(DeployAppStrings.Output_Title_Schedules, "");
          // An empty name means the dialog was cancelled, so nothing is written.
          if (fileName.IsNotEmpty()) {
            OutputManager.ExportFile(List.List, save.SelectedFileType, fileName);
          }
        }
      }
      catch (Exception ex) {
        Prompt.Warning(ex);
      }
    }
  }
}

/*
 * Code-behind for the mail notification list: it supports copy, cut and paste through a private
 * clipboard format, deletion that keeps a nearby row selected, and editing one definition in
 * DetailReportWindow. The selection is shared with MailNotificationSettingsViewModel.Current both
 * ways: the first selected item is pushed into SelectedMailNotificationSetting, and the view
 * model's SelectDefinitions event selects rows here. Cut and delete go through the CommandHandlers
 * of DeploymentDetailReportNotificationDefinitionViewModel, and paste hands the clipboard JSON to
 * the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using QuabeNix.Bars;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.DevEx;
using QuabeNix.Output;
using QuabeNix.RBAC;
using QuabeNix.Reports;
using QuabeNix.ZALVOTODeploy.Commands;
using QuabeNix.ZALVOTODeploy.Reports;
using QuabeNix.ZALVOTODeploy.Net;
using QuabeNix.ZALVOTODeploy.RBAC;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
  public partial class MailNotificationsList
  {
    /// <summary>
    /// The same format string is used to write in CopyDataObject and to read in paste, so both ends
    /// must agree; it is kept out of localization.
    /// </summary>
    [LocalizationRequired(false)]
    private const string MailNotificationClipboardFormat = "x-application/ZALVOTODeployMailNotification";

    [CanBeNull]
    private RelayCommand _cutMailNotificationToClipboard;

    private Window _parentWindow;

    [CanBeNull]
    private RelayCommand<DetailReportDefinitionViewModel> _pasteFromClipboard;

    public MailNotificationsList()
    {
      InitializeComponent();

      MailNotificationSettingsViewModel.Current.SelectDefinitions.Subscribe(SelectItems);
      // On every selection change the first selected item, or null when none, becomes the view
      // model's selected setting.
      SelectedMailNotifications.Changed.Published += (s, e) =>
      {
        MailNotificationSettingsViewModel.Current.SelectedMailNotificationSetting =
          SelectedMailNotifications.FirstOrDefault();
      };
    }

    [NotNull]
    public ReportsPermissionTracker PermissionTracker { get; } = new ReportsPermissionTracker();

    [NotNull]
    public SelectedMailNotificationsCollection SelectedMailNotifications { get; } =
      new SelectedMailNotificationsCollection();

    /// <summary>
    /// The command is created on first access and cached, so bindings always see the same instance.
    /// </summary>
    [NotNull]
    public RelayCommand CutMailNotificationToClipboard =>
      _cutMailNotificationToClipboard ?? (_cutMailNotificationToClipboard =
        new RelayCommand(
          CutMailNotificationToClipboardExecuted,
          CutMailNotificationToClipboardCanExecute));

    /// <summary>
    /// The enclosing window is looked up once and cached; it is passed as the owner when
    /// DetailReportWindow opens.
    /// </summary>
    private Window ParentWindow =>
      _parentWindow ?? (_parentWindow = this.GetAncestorOrSelf<Window>());

    [NotNull]
    public RelayCommand<DetailReportDefinitionViewModel> PasteFromClipboard =>
      _pasteFromClipboard ?? (_pasteFromClipboard =
        new RelayCommand<DetailReportDefinitionViewModel>(
          PasteFromClipboardExecuted,
          PasteFromClipboardCanExecute));

    public DetailReportDefinitionViewModel SelectedMailNotification
    {
      // The getter reads the focused row, while the setter replaces the selection with a single
      // row.
      get => _listBox.GetFocusedRow() as DetailReportDefinitionViewModel;
      set => _listBox.View.SelectOneRow(value);
    }


    private void _listBox_OnCopyToDataObject(object sender, CopyToDataObjectArgs e)
    {
      try
      {
        Prompt.ShowWaitPointer();
        // The grid's copy gesture is routed here so the clipboard gets the JSON transfer list;
        // failures become a warning instead of an exception.
        CopyDataObject(e.DataObject);
      }
      catch (Exception ex)
      {
        Prompt.Warning(ex);
      }
    }

    public void CopyDataObject(DataObject dataObject)
    {
      var list = new TransferList();

      // Each selected item's model is converted to its transfer form and the whole list is
      // serialized as one JSON string.
      SelectedMailNotifications.ForEach(
        item => list.Add(item.Model.ToTransfer()));

      dataObject.SetData(MailNotificationClipboardFormat, list.ToJson());
    }

    private bool CutMailNotificationToClipboardCanExecute()
    {
      // Cut is enabled only when deletion without a prompt is allowed for the current selection.
      return DeploymentDetailReportNotificationDefinitionViewModel.CommandHandlers.DeleteNoPrompt.CanExecute(
        SelectedMailNotifications);
    }

    private void CutMailNotificationToClipboardExecuted()
    {
      var dataObject = new DataObject();
      // The data is copied before the items are deleted, so the clipboard holds the definitions
      // that are then removed.
      CopyDataObject(dataObject);
      ClipboardEx.SetDataObject(dataObject);

      DeleteSelectedItems(DeploymentDetailReportNotificationDefinitionViewModel.CommandHandlers.DeleteNoPrompt);
    }

    private void Delete_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute =
        DeploymentDetailReportNotificationDefinitionViewModel.CommandHandlers.Delete.CanExecute(
          SelectedMailNotifications);
      e.Handled = true;
    }

    private void Delete_OnExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        Prompt.ShowWaitPointer();
        DeleteSelectedItems(DeploymentDetailReportNotificationDefinitionViewModel.CommandHandlers.Delete);
      }
      catch (Exception ex)
      {
        Prompt.Warning(ex);
      }
    }

    private void DeleteSelectedItems(RelayCommand<IEnumerable<DetailReportDefinitionViewModel>> command)
    {
      // The smallest row handle of the selection is taken before deletion; with an empty selection
      // Min throws, which Delete_OnExecuted turns into a warning.
      var min = SelectedMailNotifications.Min(item => _listBox.GetRowHandleByRowObject(item));

      command.Execute(SelectedMailNotifications);

      var handles = _listBox.AllRowHandles.ToList();
      if (handles.Any())
      {
        // The remembered handle is clamped to the last remaining one; for example, deleting rows 3
        // and 4 of five leaves handles 0 to 2, so min becomes 2 and row 2 is selected.
        min = Math.Min(handles.Max(), min);
        var selectedItem = _listBox.AllRows.ElementAt(min) as DetailReportDefinitionViewModel;
        // If the row at that position is not a definition view model, the first notification
        // definition is selected instead; an emptied list selects nothing.
        SelectedMailNotification = selectedItem ?? MailNotificationSettingsViewModel.Current.NotificationDefinitions
                                     .FirstOrDefault();
      }
    }

    private void Edit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Edit requires exactly one selected definition, which Edit_Executed reads with First.
      e.CanExecute = SelectedMailNotifications.Count == 1;
      e.Handled = true;
    }

    private void Edit_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        Prompt.ShowWaitPointer();
        var selectedNotification = SelectedMailNotifications.First;

        var printSourceDefinition = DetailReportWindow.Open(selectedNotification, ParentWindow);
        // A non-null result from the window leads to the edit being logged, when the result
        // exposes an RBAC manager, and to Reopen of the selected notification; a null result skips
        // both.
        if (printSourceDefinition != null)
        {
          (printSourceDefinition as IReportNotificationViewModel)
            ?.RBACManager
            ?.LogReportNotificationEdited();
          selectedNotification.Reopen();
        }
      }
      catch (Exception ex)
      {
        Prompt.Warning(ex);
      }
    }

    private bool PasteFromClipboardCanExecute(
      DetailReportDefinitionViewModel detailReportDefinitionViewModel)
    {
      // Paste needs string data in the private format and modify permission.
      return ClipboardEx.HasData<string>(MailNotificationClipboardFormat) &&
             PermissionTracker.HasPermissionToModify;
    }


    private void PasteFromClipboardExecuted(
      DetailReportDefinitionViewModel detailReportDefinitionViewModel)
    {
      var json = ClipboardEx.GetData(MailNotificationClipboardFormat).AsString();
      if (json.IsNotEmpty())
      {
        // Permission is checked again at execution time, and empty clipboard text is ignored.
        if (PermissionTracker.HasPermissionToModify)
        {
          MailNotificationSettingsViewModel.Current.Paste(json);
        }
      }
    }

    /// <summary>
    /// Rows named by the view model's SelectDefinitions event are selected in the grid.
    /// </summary>
    private void SelectItems(object sender, SelectDefinitionsEventArgs e) =>
      _listBox.SelectRows(e.SelectItems);
  }
}

/*
 * Lets the user pick computers from Spiceworks groups by moving them between an unselected grid
 * and a selected grid, then hands the chosen ones back to the caller. Picking a group in
 * GroupList, or an update of the shown group from the shared group client, runs
 * RefreshComputersList. That method clears the unselected list and refills it with the group's
 * computers, leaving out any whose Id is already selected. The select and deselect commands move
 * view models between the two NotifyCollections, and each collection's Changed event refreshes the
 * read-only status-text properties. SelectComputers shows the window modally and returns the
 * selection only when the user saves.
 */
using QuabeNix.Application;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.General;
using QuabeNix.Issues;
using QuabeNix.ZALVOTODeploy.Integration;
using QuabeNix.ZALVOTODeploy.Preferences;
using QuabeNix.Spiceworks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace QuabeNix.ZALVOTODeploy.Spiceworks {

  [PublicAPI]
  public sealed partial class SelectSpiceworksComputersWindow
  {
    #region Constructors

    public SelectSpiceworksComputersWindow()
    {
      InitializeComponent();

      // The delegate is kept in a local so that Unsubscribe on Closed gets the same instance that
      // Subscribe got. InvokeOrBegin moves the callback onto the view-model thread before the
      // grids are touched.
      Action<SpiceworksCollectionId> groupUpdated = id => ViewModelThreads.InvokeOrBegin(() => OnGroupUpdated(id));
      SpiceworksGroupClient.Current.Updated.Subscribe(groupUpdated);
      Closed += (sender, e) => SpiceworksGroupClient.Current.Updated.Unsubscribe(groupUpdated);

      // The group subscription is made even in design mode, but the collection wiring, status text
      // and saved size are skipped there.
      if (this.GetIsDesignMode()) return;

      SelectedComputers.Changed.Subscribe(OnSelectedComputersChanged);
      UnselectedComputers.Changed.Subscribe(OnUnselectedComputersChanged);

      // Changed fires only on later edits, so the initial "0" texts are set here.
      RefreshSelectedStatusText();
      RefreshUnselectedStatusText();

      using (var settings = this.Settings())
        settings.ReadWindowSize(this);
    } // SelectSpiceworksComputersWindow()

    #endregion // Constructors

    #region Fields

    readonly NotifyCollection<SpiceworksComputerViewModel> UnselectedComputers = new NotifyCollection<SpiceworksComputerViewModel>();
    /// <summary>
    /// Holds the Ids of every computer in the group on screen, selected or not. Deselect uses it to
    /// decide which removed computers go back into the unselected grid.
    /// </summary>
    readonly HashSet<SpiceworksComputerId> _currentGroupIds = new HashSet<SpiceworksComputerId>();

    static readonly string computerFormat = DeployAppStrings.Computer_Count_Format;
    static readonly string chosenFormat = DeployAppStrings.Browse_Computers_Label_Target;
    /// <summary>
    /// Holds the count of highlighted rows and is appended to the unselected count text.
    /// </summary>
    static readonly string selectedFormat = " (" + SharedStrings.Status_Items_Selected + ")";

    public readonly NotifyCollection<SpiceworksComputerViewModel> SelectedComputers = new NotifyCollection<SpiceworksComputerViewModel>();

    #endregion // Fields

    #region Properties

    /// <summary>
    /// The key is private, so only this class can set the text, while bindings read it through the
    /// public DependencyProperty.
    /// </summary>
    [NotNull] static readonly DependencyPropertyKey _selectedItemsStatusTextProperty = DependencyProperty.RegisterReadOnly(nameof(SelectedItemsStatusText), typeof(string), typeof(SelectSpiceworksComputersWindow), new FrameworkPropertyMetadata());
    public string SelectedItemsStatusText
    {
      get => (string)GetValue(SelectedItemsStatusTextProperty);
      private set => SetValue(_selectedItemsStatusTextProperty, value);
    } // SelectedItemsStatusText

    public static DependencyProperty SelectedItemsStatusTextProperty => _selectedItemsStatusTextProperty.DependencyProperty;

    SpiceworksGroupViewModel SelectedSpiceworksGroup => GroupList.SelectedSpiceworksGroup;

    [NotNull] static readonly DependencyPropertyKey _unselectedItemsStatusTextProperty = DependencyProperty.RegisterReadOnly(nameof(UnselectedItemsStatusText), typeof(string), typeof(SelectSpiceworksComputersWindow), new FrameworkPropertyMetadata());
    public string UnselectedItemsStatusText
    {
      get => (string)GetValue(UnselectedItemsStatusTextProperty);
      private set => SetValue(_unselectedItemsStatusTextProperty, value);
    } // UnselectedItemsStatusText

    public static DependencyProperty UnselectedItemsStatusTextProperty => _unselectedItemsStatusTextProperty.DependencyProperty;

    #endregion // Properties

    #region Event Handlers

    /// <summary>
    /// A true parameter means "move all", so the whole collection is checked; otherwise only the
    /// highlighted rows count. Before load the handler returns without setting CanExecute, which
    /// leaves the command disabled.
    /// </summary>
    void DeselectItemCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
    {
      if (!IsLoaded) return;
      if (e.Parameter.Reflect().AsBool()) e.CanExecute = SelectedComputers.IsNotEmpty();
      else e.CanExecute = SelectedList.SelectedItems.Count > 0;
    } // DeselectItemCommand_CanExecute()

    void DeselectItemCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      Prompt.ShowWaitPointer();

      // ToList snapshots the items first, because in the move-all case the source is
      // SelectedComputers itself, and it is modified on the next lines.
      var moveComputers = (e.Parameter.Reflect().AsBool() ? SelectedComputers : SelectedList.SelectedItems.OfType<SpiceworksComputerViewModel>()).ToList();
      // Only computers from the current group go back to the unselected grid. For example, with A
      // from group 1 and B from group 2 selected while group 2 is shown, deselecting both drops A
      // and adds only B. A shows up again when group 1 is reopened.
      var groupComputers = moveComputers.Where(item => _currentGroupIds.Contains(item.Id)).ToList();

      SelectedComputers.RemoveItems(moveComputers);
      UnselectedComputers.AddItems(groupComputers);

      // The moved rows stay highlighted on their new side, and the old highlight is cleared.
      UnselectedList.SelectRows(groupComputers);
      SelectedList.SelectedItems.Clear();
    } // DeselectItemCommand_Executed()

    void GroupBox_SelectionChanged(object sender, [NotNull] EventArgs e) => RefreshComputersList();

    void OnGroupUpdated(SpiceworksCollectionId id)
    {
      // Updates for any group other than the one shown are ignored.
      if (SelectedSpiceworksGroup != null && SelectedSpiceworksGroup.Model.Id == id) RefreshComputersList();
    } // OnGroupUpdated()

    void OnSelectedComputersChanged(object sender, NotifyCollectionChangedEventArgs<SpiceworksComputerViewModel> e) => RefreshSelectedStatusText();

    void OnUnselectedComputersChanged(object sender, NotifyCollectionChangedEventArgs<SpiceworksComputerViewModel> notifyCollectionChangeEventArgs) => RefreshUnselectedStatusText();

    void RefreshComputersList()
    {
      Prompt.ShowWaitPointer();

      // Both are cleared before refilling; otherwise rows and Ids from the last group would pile
      // up.
      UnselectedComputers.Clear();
      _currentGroupIds.Clear();

      if (SelectedSpiceworksGroup != null) ShowGroupComputers();
    } // RefreshComputersList()

    void RefreshSelectedStatusText() => SelectedItemsStatusText = Formatting.Plural(chosenFormat, SelectedComputers.Count);

    void RefreshUnselectedStatusText()
    {
      var text = Formatting.Plural(computerFormat, UnselectedComputers.Count);
      // With 10 listed and 3 highlighted, the text is the plural count for 10 followed by the
      // selected suffix formatted with 3.
      if (UnselectedList.SelectedItems.Count > 0) text += Formatting.FormatWith(selectedFormat, UnselectedList.SelectedItems.Count);
      UnselectedItemsStatusText = text;
    } // RefreshUnselectedStatusText()

    void SaveCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
    {
      // It is set to false first, so both the early return and the catch leave Save disabled.
      e.CanExecute = false;
      if (!IsLoaded) return;

      try
      {
        e.CanExecute = IsLoaded && SelectedComputers.IsNotEmpty();
      }
      catch (Exception exception)
      {
        Log.Current.Warning(exception);
        e.CanExecute = false;
      }
    } // SaveCommand_CanExecute()

    /// <summary>
    /// Passes true as the dialog result, which SelectComputers checks before returning the
    /// selection.
    /// </summary>
    void SaveCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e) => this.Close(true);

    [CanBeNull]
    public static IEnumerable<SpiceworksComputerViewModel> SelectComputers()
    {
      Prompt.ShowWaitPointer();
      var window = new SelectSpiceworksComputersWindow();
      // Returns a copy of the selection, or null if the window was closed without saving.
      return window.ShowDialog(Types.GetActiveWindow(System.Windows.Application.Current)) ? window.SelectedComputers.ToList() : default;
    } // SelectComputers()

    void SelectedList_MouseDoubleClick(object sender, [NotNull] MouseButtonEventArgs e)
    {
      try
      {
        Prompt.ShowWaitPointer();
        // Acts only when the double-click lands on a row, not on empty grid space, and raises
        // MoveItemLeft with no parameter.
        if (SelectedList.IsMouseOverItem(e)) GeneralCommands.MoveItemLeft.Execute(default, this);
      }
      catch (Exception exception)
      {
        Prompt.Warning(exception);
      }
    } // SelectedList_MouseDoubleClick()

    void SelectedList_OnSelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs gridSelectionChangedEventArgs)
    {
      RefreshSelectedStatusText();
    } // SelectedList_OnSelectionChanged()

    void SelectedList_PreviewKeyDown(object sender, [NotNull] KeyEventArgs e)
    {
      try
      {
        // Enter moves only the highlighted rows (parameter false). Marking the event handled keeps
        // the grid from also acting on the key.
        if (e.Key == Key.Return && GeneralCommands.MoveItemLeft.CanExecute(false, this))
        {
          GeneralCommands.MoveItemLeft.Execute(false, this);
          e.Handled = true;
        }
      }
      catch (Exception exception)
      {
        Prompt.Warning(exception);
      }
    } // SelectedList_PreviewKeyDown()

    void SelectItemCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
    {
      if (!IsLoaded) return;
      if (e.Parameter.Reflect().AsBool()) e.CanExecute = UnselectedComputers.IsNotEmpty();
      else e.CanExecute = UnselectedList.SelectedItems.Count > 0;
    } // SelectItemCommand_CanExecute()

    void SelectItemCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      Prompt.ShowWaitPointer();

      // The snapshot is needed because the move-all case enumerates UnselectedComputers while
      // removing from it.
      var moveComputers = (e.Parameter.Reflect().AsBool() ? UnselectedComputers : UnselectedList.SelectedItems.OfType<SpiceworksComputerViewModel>()).ToList();
      UnselectedComputers.RemoveItems(moveComputers);
      SelectedComputers.AddItems(moveComputers);

      SelectedList.SelectRows(moveComputers);
      UnselectedList.SelectedItems.Clear();
    } // SelectItemCommand_Executed()

    void ShowDiagnoseCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
    {
      DiagnoseWindow.Show(Error.AsError(e.Parameter));
    } // ShowDiagnoseCommand_Executed()

    void ShowGroupComputers()
    {
      if (SelectedSpiceworksGroup != null)
      {
        // With ManualOverride set, the group's computers are fetched from the server and each is
        // wrapped in a new view model. Otherwise the group view model's own Computers collection
        // is used.
        var groupComputers = SpiceworksSettings.Current.ManualOverride ?
          new NotifyCollection<SpiceworksComputerViewModel>(SpiceworksSettings.Current.Server.
            GetGroupComputers(SelectedSpiceworksGroup.Model).OfType<SpiceworksComputer>().Select(item => new SpiceworksComputerViewModel(item))) :
          (INotifyCollectionView<SpiceworksComputerViewModel>)SelectedSpiceworksGroup.Computers;

        // Matching is by Id, not by reference, because the server path makes fresh view models
        // that never equal the selected instances.
        var selectedIds = SelectedComputers.ToHashSet(item => item.Id);

        // Every group Id is recorded, including already-selected ones, so deselecting them later
        // returns them here.
        _currentGroupIds.AddItems(groupComputers.Select(item => item.Id));

        UnselectedComputers.AddItems(from item in groupComputers
                                     where !selectedIds.Contains(item.Id)
                                     select item);
      }

      // Command states are re-queried because the list contents changed outside any command
      // routing.
      System.Windows.Application.Current.UpdateCommands();
    } // ShowGroupComputers()

    void SyncGroup_OnCanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e) => e.CanExecute = SelectedSpiceworksGroup != null;

    /// <summary>
    /// SyncGroup_OnCanExecute keeps this disabled while no group is chosen, so Model is not read
    /// from null here.
    /// </summary>
    void SyncGroup_OnExecuted(object sender, [NotNull] ExecutedRoutedEventArgs e) => SpiceworksSettingsViewModel.Current.SyncGroups(SelectedSpiceworksGroup.Model.Id);

    void UnselectedList_MouseDoubleClick(object sender, [NotNull] MouseButtonEventArgs e)
    {
      try
      {
        Prompt.ShowWaitPointer();
        if (UnselectedList.IsMouseOverItem(e)) GeneralCommands.MoveItemRight.Execute(default, this);
      }
      catch (Exception exception)
      {
        Prompt.Warning(exception);
      }
    } // UnselectedList_MouseDoubleClick()

    void UnselectedList_OnSelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs gridSelectionChangedEventArgs)
    {
      RefreshUnselectedStatusText();
    } // UnselectedList_OnSelectionChanged()

    void UnselectedList_PreviewKeyDown(object sender, [NotNull] KeyEventArgs e)
    {
      try
      {
        if (e.Key == Key.Return && GeneralCommands.MoveItemRight.CanExecute(false, this))
        {
          GeneralCommands.MoveItemRight.Execute(false, this);
          e.Handled = true;
        }
      }
      catch (Exception exception)
      {
        Prompt.Warning(exception);
      }
    } // UnselectedList_PreviewKeyDown()

    void Window_Loaded(object sender, RoutedEventArgs e)
    {
      if (this.GetIsDesignMode()) return;

      // The grids are bound to the synchronized views only after load, and then the first group
      // fill runs.
      SelectedList.ItemsSource = SelectedComputers.SynchronizedView;
      UnselectedList.ItemsSource = UnselectedComputers.SynchronizedView;

      ShowGroupComputers();
    } // Window_Loaded()

    #endregion // Event Handlers
  } // SelectSpiceworksComputersWindow
}

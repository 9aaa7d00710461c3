using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.Spiceworks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace QuabeNix.ZALVOTODeploy.Spiceworks {

  [PublicAPI]
  public sealed partial class SelectSpiceworksGroupsWindow
  {
    #region Constructors

    public SelectSpiceworksGroupsWindow()
    {
      InitializeComponent();

      using (var settings = this.Settings())
        settings.ReadWindowSize(this);
    } // SelectSpiceworksGroupsWindow()

    #endregion // Constructors

    #region Event Handlers

    void List_MouseDoubleClick(object sender, [NotNull] MouseButtonEventArgs e)
    {
      if (ApplicationCommands.Save.CanExecute(default, this)) ApplicationCommands.Save.Execute(default, this);
    } // List_MouseDoubleClick()

    void SaveCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = false;
      if (!IsLoaded) return;

      try
      {
        e.CanExecute = IsLoaded && List.SelectedGroups.IsNotEmpty();
      }
      catch (Exception exception)
      {
        Log.Current.Warning(exception);
        e.CanExecute = false;
      }
    } // SaveCommand_CanExecute()

    void SaveCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
    {
      try
      {
        this.Close(true);
      }
      catch (Exception exception)
      {
        Prompt.Warning(exception);
      }
    } // SaveCommand_Executed()

    [CanBeNull]
    public static IEnumerable<SpiceworksGroupViewModel> SelectGroups()
    {
      Prompt.ShowWaitPointer();
      var window = new SelectSpiceworksGroupsWindow();
      return window.ShowDialog(Types.GetActiveWindow(System.Windows.Application.Current)) ? window.List.SelectedGroups.ToList() : default;
    } // SelectGroups()

    #endregion
  } // SelectSpiceworksGroupsWindow
}

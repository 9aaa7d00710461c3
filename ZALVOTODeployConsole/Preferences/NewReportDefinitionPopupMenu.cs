/*
 * Supplies the two "new report definition" choices, deployment report and schedule report, as menu
 * items running ConsoleCommands.AddItem. The context-menu variant rebuilds its items on load and
 * on every opening, while the menu-bar variant builds them once in its constructor.
 * CreateMenuItems returns new item objects on each call, so no item is shared between menus.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Bars;
using QuabeNix.Controls;
using QuabeNix.ZALVOTODeploy.Commands;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
  internal class NewReportDefinitionPopupMenu : AAContextMenu
  {
    internal NewReportDefinitionPopupMenu()
    {
      Loaded += OnLoaded;
      ContextMenuOpening += OnContextMenuOpening;
    }

    private void OnContextMenuOpening(object sender, ContextMenuEventArgs contextMenuEventArgs)
    {
      // The list is rebuilt on each opening as well as on load, so the menu is filled with items
      // each time it is shown.
      ItemsSource = NewReportDefinitionMenuItem.CreateMenuItems();
    }

    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
      ItemsSource = NewReportDefinitionMenuItem.CreateMenuItems();
    }
  }

  internal class AddReportDefinitionTypeMenu : MenuBarMenu
  {
    public AddReportDefinitionTypeMenu()
    {
      Text = DeployAppStrings.Default_report_Profile_Name;
      ItemsSource = NewReportDefinitionMenuItem.CreateMenuItems();
    }
  }

  internal class NewReportDefinitionMenuItem : CommandMenuBarItem
  {
    /// <summary>
    /// The constructor is private, so items come only from CreateMenuItems.
    /// </summary>
    private NewReportDefinitionMenuItem(string reportType)
      : base(ConsoleCommands.AddItem, reportType)
    {
      // The localized menu text itself is the AddItem parameter, so the command's handler tells
      // the report types apart by that string.
      CommandParameter = reportType;
    }

    public static IEnumerable<NewReportDefinitionMenuItem> CreateMenuItems()
    {
      return new List<NewReportDefinitionMenuItem>
      {
        new NewReportDefinitionMenuItem(DeployAppStrings.Menu_Deployment_Report),
        new NewReportDefinitionMenuItem(DeployAppStrings.Menu_Schedule_Report)
      };
    }
  }
}

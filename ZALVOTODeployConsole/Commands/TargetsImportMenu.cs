/*
 * Builds the menu of target import sources and sets the command target on its items.
 * CreateNewItems returns a new list of submenus and plain items. SetCommandTarget walks that list
 * one level into the submenus to assign CommandTarget. TargetImportContextMenu calls both static
 * methods, while this menu only rebuilds its own items when AllowLinks changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.Bars;
using QuabeNix.ZALVOTODeploy.Targets;
using QuabeNix.Resources;

namespace QuabeNix.ZALVOTODeploy.Commands;

/// <summary>
/// Menu for importing targets.
/// </summary>
internal sealed class TargetsImportMenu : MenuBarMenu
{
    [NotNull]
    public static readonly DependencyProperty AllowLinksProperty =
        DependencyProperty.Register(
            nameof( AllowLinks ),
            typeof( bool ),
            typeof( TargetsImportMenu ),
            new FrameworkPropertyMetadata( true, OnAllowLinksChanged ) );
    public bool AllowLinks
    {
        get => ( bool )GetValue( AllowLinksProperty );
        set => SetValue( AllowLinksProperty, value );
    }
    private static void OnAllowLinksChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        ( d as TargetsImportMenu )?.RefreshItems();
    }

    private void RefreshItems()
    {
        ItemsSource = CreateNewItems( AllowLinks );
    }

    /// <summary>
    /// Sets the target on the command items at the top level of the list, and on the items of each
    /// submenu whose ItemsSource is a List of CommandMenuBarItem; deeper levels are not visited. A
    /// null list does nothing.
    /// </summary>
    internal static void SetCommandTarget( [CanBeNull] List<object?>? menu, TargetsEditor target )
    {
        menu?.OfType<CommandMenuBarItem>().ForEach( item => item.CommandTarget = target );
        menu?.OfType<MenuBarMenu>().Select( sub => sub.ItemsSource ).OfType<List<CommandMenuBarItem>>().SelectMany( items => items ).ForEach( item => item.CommandTarget = target );
    }

    /// <summary>
    /// Every call creates new item instances, so two menus never share items. With allowLinks true
    /// the list has four submenus followed by the file import item and the recent menu, six entries
    /// in all. With false, the target list submenu becomes one top-level import item, which also
    /// gives six entries. The other three submenus keep their add-link items either way.
    /// </summary>
    internal static List<object?> CreateNewItems( bool allowLinks )
    {
        var newList = new List<object?>();
        newList.Add(
            new MenuBarMenu
            {
                Icon = StandardSVGs.ActiveDirectory,
                Text = DeployAppStrings.Menu_Active_Directory,
                ItemsSource = new List<CommandMenuBarItem>
                {
                    new AddLinkActiveDirectoryMenuItem(),
                    new ImportActiveDirectoryMenuItem() ,
                }
            } );
        newList.Add(
            new MenuBarMenu
            {
                Icon = StandardSVGs.ZALVOTOInventory,
                Text = DeployAppStrings.Menu_ZALVOTO_Inventory,
                ItemsSource = new List<CommandMenuBarItem>
                {
                    new AddLinkZALVOTOInventoryMenuItem(),
                    new ImportZALVOTOInventoryMenuItem() ,
                }
            } );
        newList.Add(
            new MenuBarMenu
            {
                Icon = ApplicationSVGs.Spiceworks,
                Text = DeployAppStrings.Menu_Import_Spiceworks,
                ItemsSource = new List<CommandMenuBarItem>
                {
                    new AddLinkSpiceworksGroupMenuItem(),
                    new ImportSpiceworksMenuItem() ,
                }
            } );
        if( allowLinks )
        {
            newList.Add(
                new MenuBarMenu
                {
                    Icon = ApplicationSVGs.TargetList,
                    Text = DeployAppStrings.Menu_Target_List,
                    ItemsSource = new List<CommandMenuBarItem>
                    {
                        new AddLinkTargetListMenuItem(),
                        new ImportTargetListMenuItem( DeployAppStrings.Computers_Header, StandardSVGs.Display ),
                    }
                } );
        }
        else
        {
            newList.Add( new ImportTargetListMenuItem( DeployAppStrings.Menu_Target_List, ApplicationSVGs.TargetList ) );
        }

        newList.Add( new ImportFileMenuItem() );
        newList.Add( new ImportFileRecentMenu() );
        return newList;
    }

    /// <summary>
    /// Text is set before the items are built. AllowLinks is still at its default of true here, so
    /// the link variant appears until a binding sets it to false and triggers a rebuild.
    /// </summary>
    public TargetsImportMenu()
    {
        Text = DeployAppStrings.Menu_Choose_Targets;
        RefreshItems();
    }
}

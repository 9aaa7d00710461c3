/*
 * Defines an import command item tied to the library package multi-import handler, plus a titled
 * menu bar menu and a context menu that both take their entries from one shared property returning
 * four link item instances.
 */
using System.Collections.Generic;

using QuabeNix.Bars;
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    internal sealed class ImportLibraryPackageMenuItem : CommandMenuBarItem
    {
        public ImportLibraryPackageMenuItem()
        : base(Library.LibraryPackageViewModel.CommandHandlers.ImportMultiple,DeployAppStrings.Import_Selected_Link,QuabeNix.Resources.StandardSVGs.Download)
        {
        }
    }

    internal sealed class TargetsAddLinkMenu : MenuBarMenu
    {
        public TargetsAddLinkMenu()
        {
            Text = DeployAppStrings.Menu_Link_To;
            ItemsSource = NewItems;
        }

        internal static IEnumerable<object> NewItems
        {
            get
            {
                // Each read builds a new list with new item instances, so the menu and the context
                // menu never share item objects.
                return new List<object> { new AddLinkActiveDirectoryMenuItem(), new AddLinkZALVOTOInventoryMenuItem(), new AddLinkSpiceworksGroupMenuItem(), new AddLinkTargetListMenuItem() };
            }
        }
    }

    internal sealed class TargetAddLinkContextMenu : AAContextMenu
    {
        public TargetAddLinkContextMenu()
        {
            ItemsSource = TargetsAddLinkMenu.NewItems;
        }
    }
}

/*
 * Menu item for ConsoleCommands.AddLinkZALVOTOInventory whose caption is wrapped in a
 * sibling-required header and whose enabled state comes from the sibling installation.
 */
using System.Windows;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.Integration;
using Resources = QuabeNix.Resources.StandardSVGs;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class AddLinkZALVOTOInventoryMenuItem : CommandMenuBarItem
	{
		public AddLinkZALVOTOInventoryMenuItem()
			: base(ConsoleCommands.AddLinkZALVOTOInventory, DeployAppStrings.Menu_ZALVOTO_Inventory_Collection, QuabeNix.Resources.StandardSVGs.ZALVOTOInventory)
		{
			// The header keeps the caption as content and adds the inventory warning text through
			// SiblingRequiredControl.
			Header = new SiblingRequiredControl
			{
				RequiredText = DeployAppStrings.Open_In_Inventory_Menu_Item_Warning,
				Content = Caption,
			};
			// The binding has a source and no path, so IsEnabled takes the IsCompatibleMode object
			// itself as its value.
			SetBinding(IsEnabledProperty, new Binding { Source = ZALVOTOSiblingInstallation.Current.IsCompatibleMode });
		}
	}
}

/*
 * Menu item for ConsoleCommands.ImportZALVOTOInventory that wraps its caption in a
 * sibling-required header, takes its enabled state from the sibling installation and sets an
 * explicit automation name.
 */
using System.Windows;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.Integration;
using Resources = QuabeNix.Resources.StandardSVGs;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class ImportZALVOTOInventoryMenuItem : CommandMenuBarItem
	{
		public ImportZALVOTOInventoryMenuItem()
			: base(ConsoleCommands.ImportZALVOTOInventory, DeployAppStrings.Computers_Header, QuabeNix.Resources.StandardSVGs.Display)
		{
			Header = new SiblingRequiredControl
			{
				RequiredText = DeployAppStrings.Open_In_Inventory_Menu_Item_Warning,
				Content = Caption,
			};
			// The binding has a source and no path, so IsEnabled takes the IsCompatibleMode object
			// itself as its value.
			SetBinding(IsEnabledProperty, new Binding { Source = ZALVOTOSiblingInstallation.Current.IsCompatibleMode });
			// The automation name is set to the plain caption, because the header is a control
			// rather than text.
			System.Windows.Automation.AutomationProperties.SetName(this, DeployAppStrings.Computers_Header);
		}
	}
}

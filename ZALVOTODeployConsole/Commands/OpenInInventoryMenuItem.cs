/*
 * Menu item for ConsoleCommands.OpenInInventory whose caption sits in a sibling-required header
 * that asks for no sibling license.
 */
using System.Windows;
using QuabeNix.Bars;
using QuabeNix.Converters;
using QuabeNix.Integration;
using QuabeNix.License;
using QuabeNix.ZALVOTODeploy;
using Resources = QuabeNix.Resources.StandardSVGs;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	public class OpenInInventoryMenuItem : CommandMenuBarItem
	{
		/// <summary>
		/// The static constructor initializes the inventory integration once, before the first
		/// instance is built.
		/// </summary>
		static OpenInInventoryMenuItem()
		{
			ZALVOTODeploy.Integration.ZALVOTOInventory.ZALVOTOInventoryIntegration.Initialize();
		}
		public OpenInInventoryMenuItem()
			: base(ConsoleCommands.OpenInInventory, DeployAppStrings.Menu_Open_in_ZALVOTO_Inventory, QuabeNix.Resources.StandardSVGs.ZALVOTOInventory)
		{
			// RequiredSiblingLicense None means the header requires the sibling but no particular
			// license of it.
			Header = new SiblingRequiredControl
			{
				RequiredText = DeployAppStrings.Open_In_Inventory_Menu_Item_Warning,
				RequiredSiblingLicense = AALicenseMode.None,
				Content = Caption,
			};
		}
	}
}

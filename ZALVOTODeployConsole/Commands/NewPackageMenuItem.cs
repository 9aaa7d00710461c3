/*
 * Menu item that ties ConsoleCommands.NewPackage to a localized caption and package icon, with a
 * fixed automation id.
 */
using System.Windows.Automation;
using QuabeNix.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class NewPackageMenuItem : CommandMenuBarItem
	{
		public NewPackageMenuItem()
			: base(ConsoleCommands.NewPackage, DeployAppStrings.Menu_New_Package, ApplicationSVGs.Package)
		{
			AutomationProperties.SetAutomationId(this, "new-package-menu-item-DEC478B0");
		}
	}
}

/*
 * Menu item that ties ConsoleCommands.NewFolder to a localized caption and folder icon, with a
 * fixed automation id.
 */
using System.Windows.Automation;
using QuabeNix.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class NewFolderMenuItem : CommandMenuBarItem
	{
		public NewFolderMenuItem()
			: base(ConsoleCommands.NewFolder, DeployAppStrings.Menu_New_Folder, QuabeNix.Resources.StandardSVGs.Folder)
		{
			AutomationProperties.SetAutomationId(this, "new-folder-menu-item-0B9A91FC");
		}
	}
}

/*
 * Menu item that ties ConsoleCommands.NewTargetList to a localized caption and target-list icon,
 * with a fixed automation id.
 */
using System.Windows.Automation;
using QuabeNix.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class NewTargetListMenuItem : CommandMenuBarItem
	{
		public NewTargetListMenuItem()
			: base(ConsoleCommands.NewTargetList, DeployAppStrings.Menu_New_Target_List, ApplicationSVGs.TargetList)
		{
			AutomationProperties.SetAutomationId(this, "new-target-list-menu-item-43FB22E4");
		}
	}
}

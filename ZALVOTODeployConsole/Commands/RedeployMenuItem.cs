/*
 * Menu item that ties ConsoleCommands.Redeploy to a localized caption and deployment-start icon,
 * with a fixed automation id.
 */
using System.Windows;
using System.Windows.Automation;
using QuabeNix.Bars;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class RedeployMenuItem : CommandMenuBarItem
	{
		public RedeployMenuItem()
			: base(ConsoleCommands.Redeploy, DeployAppStrings.Redeploy_Link, ApplicationSVGs.DeploymentStart)
		{
			AutomationProperties.SetAutomationId(this, "redeploy-menu-item-4FE5C039");
		}
	}
}

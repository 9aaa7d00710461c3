/*
 * Menu item that ties ConsoleCommands.StartDeployment to a localized deploy-once caption and
 * deployment icon, with a fixed automation id.
 */
using System.Windows.Automation;
using QuabeNix.Bars;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class StartDeploymentMenuItem : CommandMenuBarItem
	{
		public StartDeploymentMenuItem()
			: base(ConsoleCommands.StartDeployment, DeployAppStrings.Deploy_Once_Link, ApplicationSVGs.Deployment)
		{
			AutomationProperties.SetAutomationId(this, "start-deployment-menu-item-A6CDD26D");
		}
	}
}

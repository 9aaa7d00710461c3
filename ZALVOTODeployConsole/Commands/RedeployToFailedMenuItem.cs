/*
 * Menu item that ties ConsoleCommands.RedeployToFailed to a localized failed-computers caption and
 * retry icon, with a fixed automation id.
 */
using System.Windows.Automation;
using QuabeNix.Bars;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class RedeployToFailedMenuItem : CommandMenuBarItem
	{
		public RedeployToFailedMenuItem()
			: base(ConsoleCommands.RedeployToFailed, DeployAppStrings.Menu_Redeploy_To_Failed_Computers, ApplicationSVGs.RetryFailed)
		{
			AutomationProperties.SetAutomationId(this, "redeploy-to-failed-targets-menu-item-7D419742");
		}
	}
}

/*
 * Menu item that pairs ConsoleCommands.OpenDeploymentStatus with a localized caption and a
 * deployment icon.
 */
using QuabeNix.Bars;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class OpenDeploymentStatusMenuItem : CommandMenuBarItem
	{
		public OpenDeploymentStatusMenuItem()
			: base(ConsoleCommands.OpenDeploymentStatus, DeployAppStrings.Menu_Open_Deployment_Status, ApplicationSVGs.Deployment)
		{
		}
	}
}

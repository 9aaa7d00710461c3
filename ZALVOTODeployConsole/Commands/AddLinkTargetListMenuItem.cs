/*
 * Menu item that pairs ConsoleCommands.AddLinkTargetList with the localized List caption and a
 * target-list icon.
 */
using QuabeNix.Bars;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class AddLinkTargetListMenuItem : CommandMenuBarItem
	{
		public AddLinkTargetListMenuItem()
			: base(ConsoleCommands.AddLinkTargetList, DeployAppStrings.List, ApplicationSVGs.TargetList)
		{
		}
	}
}

/*
 * Menu item that pairs ConsoleCommands.AddLinkSpiceworksGroup with a localized group caption and a
 * Spiceworks icon.
 */
using QuabeNix.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class AddLinkSpiceworksGroupMenuItem : CommandMenuBarItem
	{
		public AddLinkSpiceworksGroupMenuItem()
			: base(ConsoleCommands.AddLinkSpiceworksGroup, DeployAppStrings.Menu_Spiceworks_Group, ApplicationSVGs.Spiceworks)
		{
		}
	}
}

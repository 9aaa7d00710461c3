/*
 * Menu item that pairs ConsoleCommands.ImportSpiceworks with the localized computers caption and a
 * display icon.
 */
using QuabeNix.Bars;
using Resources = QuabeNix.Resources.StandardSVGs;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class ImportSpiceworksMenuItem : CommandMenuBarItem
	{
		public ImportSpiceworksMenuItem()
			: base(ConsoleCommands.ImportSpiceworks, DeployAppStrings.Computers_Header, QuabeNix.Resources.StandardSVGs.Display)
		{
		}
	}
}

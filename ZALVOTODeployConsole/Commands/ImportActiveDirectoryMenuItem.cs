/*
 * Menu item that pairs ConsoleCommands.ImportActiveDirectory with the localized computers caption
 * and a display icon.
 */
using QuabeNix.Bars;
using Resources = QuabeNix.Resources.StandardSVGs;
namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class ImportActiveDirectoryMenuItem : CommandMenuBarItem
	{
		public ImportActiveDirectoryMenuItem()
					 : base(ConsoleCommands.ImportActiveDirectory, DeployAppStrings.Computers_Header, QuabeNix.Resources.StandardSVGs.Display)
		{
		}
	}
}

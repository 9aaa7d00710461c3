/*
 * Menu item that pairs ConsoleCommands.ImportFile with a localized text-file caption and a file
 * icon.
 */
using QuabeNix.Bars;
using Resources = QuabeNix.Resources.StandardSVGs;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class ImportFileMenuItem : CommandMenuBarItem
	{
		public ImportFileMenuItem()
			: base(ConsoleCommands.ImportFile, DeployAppStrings.Menu_Text_File, QuabeNix.Resources.StandardSVGs.File)
		{
		}
	}
}

/*
 * Menu item for ConsoleCommands.ImportTargetList whose caption and icon are supplied by the
 * caller.
 */
using System.Windows.Media;
using QuabeNix.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class ImportTargetListMenuItem : CommandMenuBarItem
	{
		public ImportTargetListMenuItem(string text, ImageSource icon)
			: base(ConsoleCommands.ImportTargetList, text, icon)
		{
		}
	}
}

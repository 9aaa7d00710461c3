/*
 * Menu item labelled "Redownload" that runs ConsoleCommands.Redownload with a download icon.
 */
using QuabeNix.Bars;
using QuabeNix.Resources;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	public class RedownloadMenuItem : CommandMenuBarItem
	{
		public RedownloadMenuItem()
			: base(ConsoleCommands.Redownload, "Redownload", StandardSVGs.Download)
		{
		}
	}
}

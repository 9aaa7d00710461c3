/*
 * Menu item labelled with the literal "Approve" that runs ConsoleCommands.DownloadInstall, with no
 * icon passed to the base.
 */
using QuabeNix.Bars;
using QuabeNix.Diagnostics;
using QuabeNix.ZALVOTODeploy.Library;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	public class ApproveAutoDownloadMenuItem : CommandMenuBarItem
	{
		public ApproveAutoDownloadMenuItem()
			: base(ConsoleCommands.DownloadInstall, "Approve")
		{
		}
	}
}

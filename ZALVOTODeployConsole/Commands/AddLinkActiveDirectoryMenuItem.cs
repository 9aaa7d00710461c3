/*
 * Menu item that hands ConsoleCommands.AddLinkActiveDirectory a localized container caption and a
 * collection-folder icon; no other setup is done.
 */
using QuabeNix.Bars;
using Resources = QuabeNix.Resources.StandardSVGs;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class AddLinkActiveDirectoryMenuItem : CommandMenuBarItem
	{
		public AddLinkActiveDirectoryMenuItem()
			: base(ConsoleCommands.AddLinkActiveDirectory, DeployAppStrings.Menu_Active_Directory_Container, QuabeNix.Resources.StandardSVGs.CollectionFolder)
		{
		}
	}
}

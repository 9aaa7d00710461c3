/*
 * Toolbar entry that runs ConsoleCommands.NewPackage with the same caption and icon as the
 * new-package menu item.
 */
using QuabeNix.Bars;
using Resources = QuabeNix.Resources.StandardSVGs;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal class NewPackageToolbarButton : CommandMenuBarItem
	{
		public NewPackageToolbarButton()
			: base(ConsoleCommands.NewPackage, DeployAppStrings.Menu_New_Package, ApplicationSVGs.Package)
		{
		}
	}
}

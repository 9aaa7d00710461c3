/*
 * Context menu listing the same grouped new-step items as NewPackageStepMenu, with this context
 * menu as their command target.
 */
using QuabeNix.Bars;
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class NewPackageStepContextMenu : AAContextMenu
	{
		public NewPackageStepContextMenu()
		{
			ItemsSource = NewPackageStepMenu.GetMenuItems(this);
		}
	}
}

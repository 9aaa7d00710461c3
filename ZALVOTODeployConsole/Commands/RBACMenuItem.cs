/*
 * Toolbar item that runs ConsoleCommands.ShowRBAC with shared RBAC text, a lock icon and a shared
 * tooltip.
 */
using QuabeNix.Bars;
using QuabeNix.Resources;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	public class RBACMenuItem : CommandMenuBarItem
	{
		public RBACMenuItem()
			: base(ConsoleCommands.ShowRBAC, SharedStrings.RBAC_ToolBarButton_Text, StandardSVGs.Lock)
		{
			ToolTip = SharedStrings.RBAC_ToolBarButton_ToolTip;
		}
	}
}

/*
 * Menu item that ties ConsoleCommands.Abort to a localized abort caption and stop icon, and sets a
 * fixed automation id.
 */
using System.Windows;
using System.Windows.Automation;
using QuabeNix.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class AbortMenuItem : CommandMenuBarItem
	{
		public AbortMenuItem()
			: base(ConsoleCommands.Abort, DeployAppStrings.Menu_Abort, QuabeNix.Resources.StandardSVGs.Stop)
		{
			AutomationProperties.SetAutomationId(this, "abort-menu-item-ECC73496");
		}
	}
}

/*
 * Menu item for ConsoleCommands.MigratePackagesToConnect with a fixed automation id, shown only
 * while it is enabled.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.Converters;
using Resources = QuabeNix.Resources.StandardSVGs;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class MigratePackagesToConnectMenuItem : CommandMenuBarItem
	{
		public MigratePackagesToConnectMenuItem()
			: base(ConsoleCommands.MigratePackagesToConnect, DeployAppStrings.Menu_Migrate_Packages_To_Connect, QuabeNix.Resources.StandardSVGs.ConnectLogo)
		{
			AutomationProperties.SetAutomationId(this, "migrate-packages-to-connect-menu-item-87C8A4F0");
			// Visibility follows the item's own IsEnabled through a boolean-to-visibility
			// converter, so the item is hidden instead of greyed out.
			SetBinding(VisibilityProperty, new Binding(nameof(IsEnabled)) { Source = this, Converter = StandardConverters.BooleanToVisibilityConverter });
		}
	}
}

/*
 * Menu item labelled "Prioritize" that runs ConsoleCommands.PrioritizeDeployment and shows its
 * caption inside an UpgradeForFeature header with a license notice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.License;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	public sealed class PrioritizeDeployment : CommandMenuBarItem
	{
		public PrioritizeDeployment()
			: base(ConsoleCommands.PrioritizeDeployment, "Prioritize")
		{
			UpgradeForFeature upgradeForFeature = new UpgradeForFeature
			{
				LicenseText = DeployAppStrings.License_required_to_prioritize_deployment,
				IconAlignment = Dock.Right,
				Content = Caption,
			};
			// This binding has only a path, so it resolves against the header's DataContext and
			// replaces the Content set above whenever it resolves.
			Binding captionBinding = new Binding(CaptionProperty.Name);
			upgradeForFeature.SetBinding(ContentControl.ContentProperty, captionBinding);

			Header = upgradeForFeature;
		}
	}
}

/*
 * Menu item that runs ConsoleCommands.ResumeFailedStep with a fixed automation id and shows its
 * caption in an UpgradeForFeature header.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using QuabeNix.Bars;
using QuabeNix.License;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	public sealed class ResumeFailedDeploymentMenuItem : CommandMenuBarItem
	{
		public ResumeFailedDeploymentMenuItem()
			: base(ConsoleCommands.ResumeFailedStep, DeployAppStrings.Redeploy_from_failed_step)
		{
			// The header adds a notice that a license is needed to resume a failed deployment,
			// with the icon on the right.
			Header = new UpgradeForFeature
			{
				LicenseText = DeployAppStrings.License_is_required_to_resume_a_failed_deployment,
				IconAlignment = Dock.Right,
				Content = Caption,
			};
			AutomationProperties.SetAutomationId(this, "redeploy-from-failed-step-63ABB9B4");
		}
	}
}

/*
 * Menu item that adds one kind of package step through ConsoleCommands.NewPackageStep, built from
 * a StepTypeInfo.
 */
using System.Windows.Controls;
using QuabeNix.Bars;
using QuabeNix.Converters;
using QuabeNix.License;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class NewPackageStepMenuItem : CommandMenuBarItem
	{
		public NewPackageStepMenuItem([NotNull] StepTypeInfo stepInfo)
			: base(ConsoleCommands.NewPackageStep, stepInfo.Caption, StandardConverters.ResourceKeyLookupConverter.Convert(stepInfo.IconKey, null, null, null) as System.Windows.Media.ImageSource)
		{
			// The StepTypeInfo becomes the command parameter, so the command receives which step
			// to add; StepInfo reads it back, giving null if it was replaced by a
			// non-StepTypeInfo.
			CommandParameter = stepInfo;
			// A step that needs any license other than None gets an UpgradeForFeature header with
			// the icon on the right and no tooltip.
			if (stepInfo.RequiredLicense != AALicenseMode.None)
			{
				Header = new UpgradeForFeature
				{
					LicenseText = DeployAppStrings.Add_Steps_License_Required,
					IconAlignment = Dock.Right,
					ToolTip = null,
					Content = Caption,
				};
			}
		}
		public StepTypeInfo StepInfo
		{
			get { return CommandParameter as StepTypeInfo; }
		}
	}
}

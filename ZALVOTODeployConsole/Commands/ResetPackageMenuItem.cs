/*
 * Reset item that runs PackageDefinitionViewModel's RemoveCustomization handler on the
 * PackageViewModel held in its Package property. Its visibility and its command parameter both
 * bind to Package on the item itself, so a host only has to set Package.
 */
using System.Windows;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.Controls;
using QuabeNix.Resources;
using QuabeNix.ZALVOTODeploy.Packages;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	public sealed class ResetPackageMenuItem : CommandMenuBarItem
	{
		public ResetPackageMenuItem()
			: base(PackageDefinitionViewModel.CommandHandlers.RemoveCustomization, DeployAppStrings.ResetPackageMenuItem_ResetPackageMenuItem_Reset, StandardSVGs.ResetSettings)
		{
			// The item is visible only while Package.IsAutoDownload is true.
			Binding isVisibleBinding = new Binding(nameof(Package) + ".IsAutoDownload");
			isVisibleBinding.RelativeSource = RelativeSource.Self;
			SetBinding(VisibilityManager.IsVisibleProperty, isVisibleBinding);

			// Passes the current Package as the command parameter, so the handler acts on
			// whichever package is set.
			Binding commandParameterBinding = new Binding(nameof(Package));
			commandParameterBinding.RelativeSource = RelativeSource.Self;
			SetBinding(CommandParameterProperty, commandParameterBinding);
		}
		[NotNull]
		public static readonly DependencyProperty PackageProperty = DependencyProperty.Register(nameof(Package), typeof(PackageViewModel), typeof(ResetPackageMenuItem), new FrameworkPropertyMetadata(null, OnPackageChanged));
		public PackageViewModel Package
		{
			get { return (PackageViewModel)GetValue(PackageProperty); }
			set { SetValue(PackageProperty, value); }
		}
		/// <summary>
		/// Empty on purpose in effect: the two bindings above already react to Package changes.
		/// </summary>
		private static void OnPackageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}
	}
}

/*
 * Menu item for the package library that uses the library's node as its command parameter and
 * binds its icon and tooltip to PackageLibraryViewModel.Current. Setup is queued through
 * ViewModelThreads.BeginInvoke instead of running in the constructor. If the protocol client is
 * not initialized when setup runs, the item stays without a parameter, icon or tooltip. The
 * tooltip shows a pluralized updated-package count only while HasUpdatedPackage is true, and it is
 * reassessed on every library property change.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Library;
using QuabeNix.Converters;
using QuabeNix.Data;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal class PackageLibraryMenuItem : CommandMenuBarItem
	{
		public PackageLibraryMenuItem()
			: base(DeployAppStrings.Menu_Package_Library)
		{
			// The base gets only a caption here; the command parameter and bindings come later
			// from Initialize.
			ViewModelThreads.BeginInvoke(Initialize);
		}
		void BindIcon()
		{
			SetBinding(IconProperty, new Binding(QuabeNix.ZALVOTODeploy.Library.PackageLibraryViewModel.IconProperty.Name) { Source = QuabeNix.ZALVOTODeploy.Library.PackageLibraryViewModel.Current });
		}
		void BindTooltip()
		{
			if (QuabeNix.ZALVOTODeploy.Library.PackageLibraryViewModel.Current.HasUpdatedPackage)
			{
				SetBinding(ToolTipProperty, new Binding(QuabeNix.ZALVOTODeploy.Library.PackageLibraryViewModel.UpdatedPackageCountProperty.Name) { Source = QuabeNix.ZALVOTODeploy.Library.PackageLibraryViewModel.Current, Converter = StandardConverters.IntegerToPluralConverter, ConverterParameter = DeployAppStrings.Updated_Package_Count_Format });
			}
			else
			{
				BindingOperations.ClearBinding(this, ToolTipProperty);
			}
		}
		private void Initialize()
		{
			// Without an initialized protocol client, nothing is bound and no subscription is
			// made, so the item stays inert.
			if (!QuabeNix.Protocol.ProtocolClient.IsInitialized)
			{
				return;
			}
			QuabeNix.ZALVOTODeploy.Library.PackageLibraryViewModel library = QuabeNix.ZALVOTODeploy.Library.PackageLibraryViewModel.Current;
			// The command parameter is the library's node, taken by casting the view model to
			// SystemItemViewModel.
			CommandParameter = ((SystemItemViewModel)library).Node;
			BindIcon();
			BindTooltip();
			// Every PropertyChanged of the library runs BindTooltip through this item's
			// Dispatcher, adding or clearing the tooltip binding as HasUpdatedPackage changes.
			library.PropertyChanged.Subscribe((sender, e) => Dispatcher.SafeInvoke(BindTooltip));
			AutomationProperties.SetAutomationId(this, "package-library-menu-item-DFE84F6D");
		}
	}
}

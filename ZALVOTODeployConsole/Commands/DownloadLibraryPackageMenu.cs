/*
 * Builds a "Download Selected" submenu with two items that run the library package view model's
 * download handlers, one as an auto-download and one as standard packages. The menu carries a
 * CommandParameter dependency property, and each child binds its own CommandParameter to it.
 * Whatever parameter a host sets on the menu therefore reaches both commands without touching the
 * children.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.License;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Library;
using QuabeNix.Resources;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class DownloadLibraryPackageMenu : MenuBarMenu
	{
		/// <summary>
		/// Auto-download choice; its header wraps the caption in UpgradeForFeature, unlike the
		/// standard-package choice.
		/// </summary>
		private sealed class DownloadAutoDownloadPackageMenuItem : CommandMenuBarItem
		{
			public DownloadAutoDownloadPackageMenuItem(DownloadLibraryPackageMenu parent)
				: base(LibraryPackageViewModel.CommandHandlers.DownloadAsAutoDownload, string.Concat("As ", DeployAppStrings.Auto_Download_Header), ApplicationSVGs.AutoDeploy)
			{
				Header = new UpgradeForFeature
				{
					Content = Caption,
				};
			}
		}
		/// <summary>
		/// Standard-package choice, using the plain caption and the package icon.
		/// </summary>
		private sealed class DownloadStandardPackageMenuItem : CommandMenuBarItem
		{
			public DownloadStandardPackageMenuItem(DownloadLibraryPackageMenu parent)
				: base(LibraryPackageViewModel.CommandHandlers.DownloadAsStandardPackages, string.Concat("As ", DeployAppStrings.Standard_Package_Header), ApplicationSVGs.Package)
			{
			}
		}
		/// <summary>
		/// Registered with a null default, so both children start with a null command parameter
		/// until a host sets one.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(DownloadLibraryPackageMenu), new FrameworkPropertyMetadata(null));
		public DownloadLibraryPackageMenu()
		{
			Text = "Download Selected";
			Icon = StandardSVGs.Download;
			ItemsSource = CreateMenuItems();
		}
		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}
		IEnumerable<CommandMenuBarItem> CreateMenuItems()
		{
			List<CommandMenuBarItem> retval = new List<CommandMenuBarItem>
			{
				new DownloadAutoDownloadPackageMenuItem(this),
				new DownloadStandardPackageMenuItem(this),
			};
			retval.ForEach(item =>
			{
				// A binding by property name with this menu as source keeps each child in step
				// with later changes, not just the value at construction.
				Binding binding = new Binding(CommandParameterProperty.Name) { Source = this };
				item.SetBinding(CommandMenuBarItem.CommandParameterProperty, binding);
			});
			return retval;
		}
	}
}

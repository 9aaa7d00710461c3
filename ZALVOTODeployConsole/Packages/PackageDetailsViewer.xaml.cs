/*
 * Shows a package's details and fills the steps tab according to the license mode: a steps list in
 * pro mode, otherwise one install-step viewer bound to FirstInstall. The tab is built on load and
 * rebuilt when the license view model reports a change.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using QuabeNix.Controls;
using QuabeNix.License;
using QuabeNix.ZALVOTODeploy.Packages.Steps;

namespace QuabeNix.ZALVOTODeploy.Packages
{
	/// <summary>
	/// Shows the details of a package and its steps.
	/// </summary>
	internal sealed partial class PackageDetailsViewer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PackageDetailsViewer"/> class.
		/// </summary>
		public PackageDetailsViewer()
		{
			InitializeComponent();

			this.ForwardCommands(List, ApplicationCommands.Print, ApplicationCommands.PrintPreview);
		}

		#region Event Handlers

		private void OnLicenseChanged(ViewModelPropertyChangedEventArgs e)
		{
			// Any license property change, not only the mode, replaces the tab with a new control.
			UpdateStepsTab();
		}

		private void UpdateStepsTab()
		{
			if (ProductLicenseViewModel.Current.IsProMode)
			{
				StepsPanel.Content = new PackageStepsList();
			}
			else
			{
				var viewer = new InstallStepViewer();
				// The binding has no source, so FirstInstall is read from the DataContext the
				// viewer inherits from the panel.
				viewer.SetBinding(DataContextProperty, new Binding("FirstInstall"));
				StepsPanel.Content = viewer;
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Each change is routed through this control's Dispatcher before the tab is rebuilt.
			ProductLicenseViewModel.Current.PropertyChanged.Subscribe(item => Dispatcher.SafeInvoke(OnLicenseChanged, item));
			UpdateStepsTab();
		}
		#endregion
	}
}

/*
 * Command handlers open DeploymentComputerStepsWindow for the DeploymentComputerViewModel in
 * DataContext, allowing the command only while DataContext holds one.
 */
using System.Windows;
using System.Windows.Input;
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
	public partial class ComputerStatusSection : AAUserControl
	{
		/// <inheritdoc/>
		public ComputerStatusSection()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The as cast gives null for a missing or differently typed DataContext, which both
		/// handlers treat as unavailable.
		/// </summary>
		private DeploymentComputerViewModel DeploymentComputer => DataContext as DeploymentComputerViewModel;

		private void CommandBinding_OnCanExecute(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = DeploymentComputer != null;

		private void CommandBinding_OnExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if (DeploymentComputer != null)
			{
				DeploymentComputerStepsWindow.Open(DeploymentComputer);
			}
		}
	}
}

/*
 * Main window with two tabs: tab 0 analyzes and repairs this computer, and tab 1 runs tests
 * against a named computer. Both actions go through ProcessWindow, which returns null when
 * canceled. This computer's pending Repair[] is kept in the repair list's Tag, and its presence is
 * what enables the Repair command. The sign-in link shows App.UserName and refreshes after the
 * authentication dialog is accepted.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using QuabeNix;
using QuabeNix.Controls;
using QuabeNix.RemoteRepair.Engine;

namespace QuabeNix.RemoteRepair
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	internal sealed partial class MainWindow
	{
		public MainWindow()
		{
			InitializeComponent();
		}

		private bool IsLocalComputerShowing
		{
			get { return Tabs.SelectedIndex == 0; }
		}

		private bool IsOtherComputerShowing
		{
			get { return Tabs.SelectedIndex == 1; }
		}

		private void AnalyzeCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			// Analyze is always allowed on the local tab, but on the other tab only once a
			// non-blank computer name is entered.
			e.CanExecute = IsLocalComputerShowing || (IsOtherComputerShowing && OtherComputerNameBox.Text.Trim().IsNotEmpty());
		}

		private void AnalyzeCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (IsLocalComputerShowing)
			{
				ThisComputerRepairsBox.Items.Clear();
				// Clearing Tag disables Repair until a finished analysis stores new results. It
				// stays cleared if the analysis is canceled.
				ThisComputerRepairsBox.Tag = null;

				var processor = ProcessWindow.Analyze(this, null);

				// null means the analysis was canceled
				if (processor == null)
				{
					ThisComputerStatusLabel.Content = "Analysis canceled.";
					return;
				}

				var repairs = processor.GetRepairs();
				repairs.ForEach(item => ThisComputerRepairsBox.Items.Add(new RepairListBoxItem(Assert.NotNull(item))));
				ThisComputerStatusLabel.Content = "{0} found needing repair".FormatWith(Formatting.Plural("1 item", "{0} items", ThisComputerRepairsBox.Items.Count));
				// Tag is set last, after the list is filled, so the Repair command sees the same
				// array that is shown.
				ThisComputerRepairsBox.Tag = repairs;
			}
			else if (IsOtherComputerShowing)
			{
				OtherComputerTestsBox.Items.Clear();
				OtherComputerErrorBlock.Visibility = Visibility.Collapsed;

				var processor = ProcessWindow.Analyze(this, OtherComputerNameBox.Text.Trim());

				// null means the analysis was canceled
				if (processor == null)
				{
					OtherComputerStatusLabel.Content = "Analysis canceled.";
					return;
				}

				var tests = processor.GetTests();
				tests.ForEach(item => OtherComputerTestsBox.Items.Add(new TestListBoxItem(item)));

				// A test counts as failed when its Error is non-null. Any failure reveals the
				// error block, which was collapsed before the run.
				var errors = processor.GetTests().Count(item => item != null && item.Error != null);
				OtherComputerStatusLabel.Content = "{0} failed".FormatWith(Formatting.Plural("1 test", "{0} tests", errors));

				if (errors > 0)
				{
					OtherComputerErrorBlock.Visibility = Visibility.Visible;
				}
			}
		}

		private void AuthenticationLink_Click(object sender, RoutedEventArgs e)
		{
			var result = AuthenticateWindow.Show(this, App.UserName);

			if (result != null)
			{
				App.SetAuthentication(result.Value.Key, result.Value.Value);
				ShowAuthentication();
			}
		}

		private void ExitMenu_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void RepairCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			// Requires a non-empty Repair[] in Tag, so the command stays off after a canceled
			// analysis or once nothing is left to repair.
			e.CanExecute = IsLocalComputerShowing && ThisComputerRepairsBox.Tag is Repair[] && ((Repair[]) ThisComputerRepairsBox.Tag).Length > 0;
		}

		private void RepairCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var repairs = ThisComputerRepairsBox.Tag as Repair[];

			if (repairs != null)
			{
				// The count is kept because the returned array is listed as the repairs still
				// outstanding. For example, 5 sent and 2 returned report 3 succeeded.
				var count = repairs.Length;

				repairs = ProcessWindow.Repair(this, repairs);

				if (repairs == null)
				{
					// On cancel, Tag and the list keep the array from before the repair.
					ThisComputerStatusLabel.Content = "Repair canceled.";
					return;
				}

				ThisComputerRepairsBox.Tag = repairs;
				ThisComputerRepairsBox.Items.Clear();
				repairs.ForEach(item => ThisComputerRepairsBox.Items.Add(new RepairListBoxItem(Assert.NotNull(item))));
				ThisComputerStatusLabel.Content = "{0} succeeded".FormatWith(Formatting.Plural("1 repair", "{0} repairs", count - ThisComputerRepairsBox.Items.Count));
			}
		}

		private void ShowAuthentication()
		{
			AuthenticationLink.Inlines.Clear();
			AuthenticationLink.Inlines.Add(new Run
			{
				Text = App.UserName
			});
		}

		private void ShowCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Prompt.ShowWaitPointer();

			try
			{
				var location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				// The folder path is quoted so a path with spaces reaches Explorer as one
				// argument.
				Process.Start("explorer", "\"{0}\"".FormatWith(location));
			}
			catch (Exception x)
			{
				Prompt.Warning("Failed to access file on server", x);
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			if (App.ComputerName != null)
			{
				// Index 1 is the tab that IsOtherComputerShowing tests for, so the command-line
				// name lands in the other-computer view.
				Tabs.SelectedIndex = 1;
				OtherComputerNameBox.Text = App.ComputerName.AsString();
				OtherComputerNameBox.Focus();
			}

			ShowAuthentication();
		}
	}
}

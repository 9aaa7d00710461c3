/*
 * Lets the user choose between the free and pro database upgrades, showing each database's
 * last-modified date. The dialog returns true only after the chosen upgrade succeeds.
 */
using QuabeNix.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuabeNix.ZALVOTODeploy.StartupWizard
{
	///<summary>Interaction logic for UpgradeSelectionWindow.xaml</summary>
	internal sealed partial class UpgradeSelectionWindow
	{
		public UpgradeSelectionWindow()
		{
			this.InitializeComponent();
			FreeDatabaseDateBlock.Text = "Free database last modified " + DatabaseUpgradeFree.DatabaseModifiedDate.ToFullDateString();
			ProDatabaseDateBlock.Text = "Pro database last modified " + DatabaseUpgradePro.DatabaseModifiedDate.ToFullDateString();
			UpgradeFreeBox.IsChecked = true;
			// Free is checked by default; Pro is checked as well only when its database is
			// strictly newer, so equal dates leave Free checked.
			if (DatabaseUpgradePro.DatabaseModifiedDate > DatabaseUpgradeFree.DatabaseModifiedDate)
				UpgradeProBox.IsChecked = true;
		}

		private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				// If the Free box is not checked, the Pro upgrade runs.
				if (UpgradeFreeBox.IsChecked.AsBool())
					DatabaseUpgradeFree.Upgrade();
				else
					DatabaseUpgradePro.Upgrade();
				this.Close(true);
			}
			catch (Exception ex)
			{
				// On failure the window stays open with no dialog result, so the user can retry.
				Prompt.Warning(ex);
			}
		}

		public static bool ShowWindow()
		=>new UpgradeSelectionWindow().ShowDialog().AsBool();
	}
}

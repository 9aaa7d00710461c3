/*
 * Collects a domain, user name and password in a startup wizard panel, pre-filling domain and user
 * from the current signed-in user. Save and Next each build a fresh CredentialsViewModel from the
 * boxes' current values. Save stores it as a service account, and Next tests the credentials under
 * a wait pointer. Next stays disabled until the panel is loaded and the user name is not blank.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using QuabeNix.Authentication;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.Net;
using QuabeNix.Services;

namespace QuabeNix.ZALVOTODeploy.StartupWizard
{
	/// <summary>
	/// Interaction logic for CredentialsPanel.xaml
	/// </summary>
	internal sealed partial class CredentialsPanel: IWizardPanel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CredentialsPanel" /> class.
		/// </summary>
		public CredentialsPanel()
		{
			InitializeComponent();

			DomainNameBox.Text = Network.CurrentUserDomainName;
			// A current domain equal to the machine name is cleared, so the box starts empty for a
			// local account.
			if (Network.CurrentUserDomainName.EqualsIgnoreCase(Environment.MachineName)) DomainNameBox.Text = String.Empty;

			UserNameBox.Text = Network.CurrentUserName;
		}

		#region . Properties .

		/// <summary>
		/// A blank domain is replaced with "."; for example, domain "" and user " bob " give
		/// ".\bob".
		/// </summary>
		private string DomainUserName { get { return DomainNameBox.Text.Trim().IfEmpty(".") + "\\" + UserNameBox.Text.Trim(); } }
		public bool IsSaved { get; private set; }

		#endregion
		#region . Event Handlers .

		private void MoreInfoLink_Click(object sender, RoutedEventArgs e)
		{
			QuabeNix.Application.Documentation.ShowTopic("Credentials", null);
		}

		private void SaveBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ErrorBlock.Hide();

			var model = new CredentialsViewModel();
			model.UserName = DomainUserName;
			model.Password = PasswordBox.SecurePassword;

			try
			{
				model.SaveAsServiceAccount();

				// IsSaved reflects only the most recent Save attempt, because a failure resets it
				// to false.
				IsSaved = true;
			}
			catch (Exception exception)
			{
				ErrorBlock.Show();
				ErrorMessageBlock.Text = exception.Message;

				IsSaved = false;
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// HACK: set focus to first required field for tab accessibility
			PasswordBox.Focus();
		}

		private void WizardNextBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;

			if (!IsLoaded) return;

			try
			{
				e.CanExecute = UserNameBox.Text.Trim().IsNotEmpty();
			}
			catch (Exception exception)
			{
				// Any exception is logged at debug level and leaves Next disabled.
				Log.Current.Debug(exception);
				e.CanExecute = false;
			}
		}

		private void WizardNextBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Prompt.ShowWaitPointer();

			var model = new CredentialsViewModel();
			model.UserName = DomainUserName;
			model.Password = PasswordBox.SecurePassword;

			model.TestCredentials(false);
		}

		#endregion
	}
}

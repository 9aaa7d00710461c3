/*
 * Modal sign-in dialog that splits a domain-qualified name into domain and user boxes. On
 * acceptance it returns the rebuilt name and the password as a SecureString, and otherwise it
 * returns null.
 */
using System.Collections.Generic;
using System.Security;
using System.Windows;
using QuabeNix;
using QuabeNix.Controls;
using QuabeNix.Data;

namespace QuabeNix.RemoteRepair
{
	/// <summary>
	/// Interaction logic for AuthenticateWindow.xaml
	/// </summary>
	internal sealed partial class AuthenticateWindow
	{
		public AuthenticateWindow()
		{
			InitializeComponent();
		}

		private SecureString Password
		{
			get { return Encryption.ToSecureString(Assert.NotNull(PasswordBox).Password); }
		}

		private string UserName
		{
			// A blank domain gives the user box text as typed. Otherwise, for example, domain CORP
			// and user bob give CORP\bob.
			get { return DomainBox.Text.Trim().IsEmpty() ? UserNameBox.Text : "{0}\\{1}".FormatWith(DomainBox.Text, UserNameBox.Text); }
		}

		private void OkButtonClick(object sender, RoutedEventArgs e)
		{
			// don't allow the user to accept without a username
			if (UserNameBox.Text.Trim().IsNotEmpty())
			{
				this.Close(true);
			}
		}

		public static KeyValuePair<string, SecureString>? Show(Window owner, string userName)
		{
			var window = new AuthenticateWindow
			{
				Owner = owner,
				DomainBox = { Text = userName.ParseDomain() },
				UserNameBox = { Text = userName.ParseUserName() }
			};

			// Name and password are read from the boxes after the dialog closes. Any result other
			// than true returns null, which callers treat as cancel.
			return window.ShowDialog().AsBool()
				? new KeyValuePair<string, SecureString>(window.UserName, window.Password)
				: (KeyValuePair<string, SecureString>?) null;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			DomainBox.Focus();
		}
	}
}

/*
 * Application startup reads the command line into static settings that the windows read later,
 * then opens MainWindow. ComputerName, UserName and Password are static, and SetAuthentication
 * replaces the last two after a new sign-in. A SecurityException gets a hint about running from a
 * network share, and any startup failure warns and exits with code -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Windows;
using QuabeNix;
using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.Diagnostics;

namespace QuabeNix.RemoteRepair
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	internal sealed partial class App
	{
		public App()
		{
			InitializeComponent();
		}

		public static string ComputerName { get; private set; }

		public static SecureString Password { get; private set; }

		[NotNull]
		public static string UserName { get; private set; }

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			try
			{
				ProcessCommandLine(e.Args);

				var window = new MainWindow();
				window.Show();

				ShutdownMode = ShutdownMode.OnLastWindowClose;
			}
			catch (SecurityException x)
			{
				Prompt.Warning("Security error running Remote Repair.\r\nIf running from a network share, copy to the computer and run locally.", x);
				Shutdown(-1);
			}
			catch (Exception x)
			{
				Prompt.Warning("Error starting Remote Repair", x);
				Shutdown(-1);
			}
		}

		private static void ProcessCommandLine([NotNull] IList<string> args)
		{
			if (args.Count > 0)
			{
				ComputerName = args[0];
			}

			UserName = "{0}\\{1}".FormatWith(Environment.UserDomainName, Environment.UserName);

			// Credentials need at least three arguments: args[1] is the user name and args[2] is
			// text unprotected for the current user. If decoding throws, the error is only logged
			// and the default account stays, because Password is assigned first in the same try.
			if (args.Count > 2)
			{
				try
				{
					Password = Encryption.ToSecureString(Encryption.UnprotectForUser(args[2]));
					UserName = args[1].AsString();
				}
				catch (Exception x)
				{
					Log.Current.Debug(x);
				}
			}
		}

		internal static void SetAuthentication([NotNull] string userName, SecureString password)
		{
			UserName = userName;
			Password = password;
		}
	}
}

/*
 * About dialog whose Window_Loaded shows the running assembly's version, adds " (beta)" for beta
 * builds and fills the product name into the title.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using QuabeNix;
using QuabeNix.Application;

namespace QuabeNix.RemoteRepair
{
	/// <summary>
	/// Interaction logic for AboutWindow.xaml
	/// </summary>
	internal sealed partial class AboutWindow
	{
		public AboutWindow()
		{
			InitializeComponent();
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void Version_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Keyboard.Modifiers must equal exactly Ctrl, Alt and Shift together, so a
			// double-click with fewer or extra modifiers does nothing. Only then does it throw.
			if (Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Shift))
			{
				throw new Exception("Test Exception");
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Version.Content = Assembly.GetExecutingAssembly().GetName().Version.ToString();

			if (AppInfo.Entry.IsBeta)
			{
				Version.Content += " (beta)";
			}

			// The title set in XAML is used as a format string, and the product name goes into its
			// placeholder.
			Title = Title.FormatWith(AppInfo.Entry.ProductName);
		}
	}
}

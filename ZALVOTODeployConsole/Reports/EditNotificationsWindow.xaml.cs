/*
 * Code-behind for the window that edits mail notification definitions, bound to a
 * MailNotificationSettingsViewModel as its DataContext. Open reuses an already open window when it
 * can, and otherwise creates one. The export command writes every definition in the view model to
 * an XML file. The import command loads an XML file back into the view model, and only when its
 * permission tracker allows changes.
 */
using System;
using System.Linq;
using QuabeNix.Commands;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.General;
using QuabeNix.Net;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Net;
using QuabeNix.ZALVOTODeploy.RBAC;
using QuabeNix.Reports;

namespace QuabeNix.ZALVOTODeploy.Reports
{
	/// <summary>
	/// Interaction logic for EditNotificationsWindow.xaml
	/// </summary>
	public partial class EditNotificationsWindow
	{
		#region Static Methods and Properties

		/// <summary>
		/// Open a new/existing instance of EditNotificationsWindow.
		/// </summary>
		public static void Open()
		{
			EditNotificationsWindow? window = null;

			// WPF only lets the application's window list be read from its own thread, so off that
			// thread no lookup is made and a new window is always created.
			if (ViewModelThreads.CanInvokeDirectly)
			{
				window = ((System.Windows.Application)Application.ProductApplication.Current).Windows.OfType<EditNotificationsWindow>().FirstOrDefault();
			}

			window ??= new EditNotificationsWindow();
			// Calling Activate after Show brings a reused window to the front as well as showing a
			// new one.
			window.Show();
			window.Activate();
		}

		#endregion
		#region Constructors

		/// <summary>
		/// The constructor is private, so outside code must go through Open.
		/// </summary>
		private EditNotificationsWindow()
		{
			InitializeComponent();

			// In the designer, the saved window size is not read.
			if (this.GetIsDesignMode())
			{
				return;
			}

			using (var reg = this.Settings())
			{
				reg.ReadWindowSize(this);
			}
		}
		#endregion

		#region Commands

		/// <summary>
		/// gets called when you click Export...
		/// </summary>
		private void Export_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			if (this.DataContext is not MailNotificationSettingsViewModel viewModel)
			{
				return;
			}

			// Every definition in the view model is exported, not a selection; when there are
			// none, no dialog appears.
			var definitions = viewModel.NotificationDefinitions.Select(item => item.Model).AsList();
			if (definitions.IsEmpty())
			{
				return;
			}

			using (var dialog = new System.Windows.Forms.SaveFileDialog
			{
				Filter = $"(*.xml)|*.xml|{SharedStrings.File_Browser_Type_All_Files} (*.*)|*.*",
				AddExtension = true,
				DefaultExt = "xml",
				RestoreDirectory = true,
				Title = DeployAppStrings.Prompt_Title_Export_Selected_Items,
				ValidateNames = true,
				FileName = FileSystem.MakeSafeFileName("NotificationDefinitions"),
			})
			using (var reg = this.Settings())
			{
				reg.ReadFileDialog(dialog);

				if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				{
					return;
				}

				Data.Exporter.Export(AppInfo.Entry, definitions.AssertNotNull()).Save(dialog.FileName);
			}
		}

		private void GoToPanel_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			QuabeNix.Preferences.PreferencesWindow.Open<MailServerSettingsViewModel>();
		}

		private void Import_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			var target = this.DataContext as MailNotificationSettingsViewModel;
			// Import stays disabled when the DataContext is not a
			// MailNotificationSettingsViewModel or has no permission tracker.
			e.CanExecute = target?.PermissionTracker?.HasPermissionToModify ?? false;
		}

		/// <summary>
		/// gets called when you click Import...
		/// </summary>
		private void Import_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			using (var dialog = new System.Windows.Forms.OpenFileDialog
			{
				CheckFileExists = true,
				CheckPathExists = true,
				DereferenceLinks = false,
				Multiselect = false,
				DefaultExt = "xml",
				Filter = SharedStrings.File_Browser_Type_XML_Files + "|*.xml",
				Title = SharedStrings.Dialog_Title_Import,
			})
			using (var reg = this.Settings())
			{
				reg.ReadFileDialog(dialog, "Browse Files", null);

				// When the dialog is cancelled, the view model is left untouched; otherwise the
				// chosen file is parsed as XML and passed to Import, and load errors are not
				// caught here.
				if (!dialog.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
				{
					return;
				}

				(this.DataContext as MailNotificationSettingsViewModel)?.Import(System.Xml.Linq.XDocument.Load(dialog.FileName));
			}
		}
		#endregion
	}
}

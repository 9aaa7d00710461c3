/*
 * Mail server preferences panel, registered for MailNotificationSettingsViewModel through its
 * attribute; clicking its notification text opens the notification editing window or brings it
 * forward.
 */
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.Net;
using QuabeNix.ZALVOTODeploy.Net;

namespace QuabeNix.ZALVOTODeploy.Reports
{
	/// <summary>
	/// Interaction logic for NotificationsMovingWarning.xaml
	/// </summary>
	[MailServerPreferencesPanel(typeof(MailNotificationSettingsViewModel))]
	public partial class NotificationsMovingWarning
	{
		public NotificationsMovingWarning()
		{
			InitializeComponent();
		}

		private void NotificationText_OnClick(object sender, RoutedEventArgs e)
		{
			EditNotificationsWindow.Open();
		}
	}
}

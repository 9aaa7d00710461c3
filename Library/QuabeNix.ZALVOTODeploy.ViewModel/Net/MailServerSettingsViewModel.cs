namespace QuabeNix.Net
{
    using QuabeNix.ZALVOTODeploy;

    /// <summary>
    /// The mail server's settings, as the preferences window's panel for them shows them. Each value is written
    /// to the database settings (Mail.*) as it is set: those the service's Notification sends with.
    /// </summary>
    public sealed class MailServerSettingsViewModel : NotifyObject
    {
        [NotNull]
        public static MailServerSettingsViewModel Current { get; } = new MailServerSettingsViewModel();

        public SendDeploymentNotificationMode SendDeploymentNotificationMode
        {
            get { return MailServerSettings.Current.SendDeploymentNotificationMode; }
            set { Set(() => MailServerSettings.Current.SetSendDeploymentNotificationMode(value)); }
        }

        /// <summary>
        /// The SMTP server, as name or name:port.
        /// </summary>
        public string Host
        {
            get { return MailServerSettings.Current.Host; }
            set { Set(() => MailServerSettings.Current.SetHost(value)); }
        }

        public bool EnableSSL
        {
            get { return MailServerSettings.Current.EnableSSL; }
            set { Set(() => MailServerSettings.Current.SetEnableSSL(value)); }
        }

        public string User
        {
            get { return MailServerSettings.Current.User; }
            set { Set(() => MailServerSettings.Current.SetUser(value)); }
        }

        public string Password
        {
            get { return MailServerSettings.Current.Password; }
            set { Set(() => MailServerSettings.Current.SetPassword(value)); }
        }

        public string Sender
        {
            get { return MailServerSettings.Current.Sender; }
            set { Set(() => MailServerSettings.Current.SetSender(value)); }
        }

        /// <summary>
        /// The addresses that get notifications, one a line.
        /// </summary>
        public string NotifyAddresses
        {
            get { return MailServerSettings.Current.NotifyAddresses; }
            set { Set(() => MailServerSettings.Current.SetNotifyAddresses(value)); }
        }

        private void Set([NotNull] System.Action write, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            write();
            NotifyPropertyChanged(name ?? string.Empty);
        }
    }
}

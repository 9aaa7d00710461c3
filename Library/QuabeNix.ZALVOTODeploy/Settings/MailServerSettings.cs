namespace QuabeNix.ZALVOTODeploy
{
    using QuabeNix.Data;

    public enum SendDeploymentNotificationMode
    {
        Never,

        /// <summary>
        /// When a deployment's results differ from those of its schedule's previous deployment.
        /// </summary>
        WhenChanged,

        Always,
    }

    /// <summary>
    /// The mail server and addresses that deployment notifications go through.
    /// </summary>
    public sealed class MailServerSettings
    {
        private static readonly MailServerSettings _current = new MailServerSettings();
        private readonly DatabaseSetting<SendDeploymentNotificationMode> _mode = new DatabaseSetting<SendDeploymentNotificationMode>("Mail.SendDeploymentNotificationMode", SendDeploymentNotificationMode.WhenChanged);
        private readonly StringDatabaseSetting _host = DatabaseManager.CreateStringSetting("Mail.Host", string.Empty);
        private readonly DatabaseSetting<bool> _enableSsl = new DatabaseSetting<bool>("Mail.EnableSSL", false);
        private readonly StringDatabaseSetting _user = DatabaseManager.CreateStringSetting("Mail.User", string.Empty);
        private readonly StringDatabaseSetting _password = DatabaseManager.CreateStringSetting("Mail.Password", string.Empty);
        private readonly StringDatabaseSetting _notifyAddresses = DatabaseManager.CreateStringSetting("Mail.NotifyAddresses", string.Empty);
        private readonly StringDatabaseSetting _sender = DatabaseManager.CreateStringSetting("Mail.Sender", string.Empty);

        [NotNull]
        public static MailServerSettings Current
        {
            get { return _current; }
        }

        public SendDeploymentNotificationMode SendDeploymentNotificationMode
        {
            get { return _mode.Value; }
        }

        /// <summary>
        /// The SMTP server, as name or name:port.
        /// </summary>
        public string Host
        {
            get { return _host.Value; }
        }

        public bool EnableSSL
        {
            get { return _enableSsl.Value; }
        }

        public string User
        {
            get { return _user.Value; }
        }

        public string Password
        {
            get { return _password.Value; }
        }

        /// <summary>
        /// The addresses that get notifications, one a line.
        /// </summary>
        public string NotifyAddresses
        {
            get { return _notifyAddresses.Value; }
        }

        public string Sender
        {
            get { return _sender.Value; }
        }

        public void SetSendDeploymentNotificationMode(SendDeploymentNotificationMode value)
        {
            _mode.Value = value;
        }

        public void SetHost([CanBeNull] string value)
        {
            _host.Value = value;
        }

        public void SetEnableSSL(bool value)
        {
            _enableSsl.Value = value;
        }

        public void SetUser([CanBeNull] string value)
        {
            _user.Value = value;
        }

        public void SetPassword([CanBeNull] string value)
        {
            _password.Value = value;
        }

        public void SetNotifyAddresses([CanBeNull] string value)
        {
            _notifyAddresses.Value = value;
        }

        public void SetSender([CanBeNull] string value)
        {
            _sender.Value = value;
        }
    }
}

/*
 * Lets the user send a test message with the current mail server settings, and checks that an
 * e-mail field holds valid addresses, one per line. The test handler copies host, credentials and
 * the SSL flag from the current settings onto the mail sender just before sending, so each test
 * uses the settings in force at click time.
 */
#region Using Directives
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;
using QuabeNix.Net;
using QuabeNix.Preferences;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.Grid;
#endregion

namespace QuabeNix.ZALVOTODeploy.Preferences {
    /// <summary>
    /// Contains UI that allows the user to configure the mail server.
    /// </summary>
    [PreferencesPanel(typeof(MailServerSettingsViewModel))]
    internal sealed partial class MailServerPreferencesControl : UserControl {
        /// <summary>
        /// Initializes a new instance of the <see cref="MailServerPreferencesControl"/> class.
        /// </summary>
        public MailServerPreferencesControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the title of this preferences control.
        /// </summary>
        /// <value>
        /// The title of this control.
        /// </value>
        [UsedImplicitly]
        public string Title {
            get {
                return "Mail Server";
            }
        }

        private void TestButton_Click(object sender, RoutedEventArgs e) {
            // The prompt starts out filled with the configured sender address, and an empty answer
            // ends the test before any check or send.
            var address = Prompt.AskString(MailServerSettings.Current.Sender, "Test E-Mail Recipient", "Enter an e-mail address to receive the test");
            if (address.IsEmpty()) {
                return;
            }
            Prompt.ShowWaitPointer();
            var senderAddress = MailServerSettings.Current.Sender;
            if (Network.IsEmailAddress(address) == false) {
                Prompt.Warning("Please enter a valid e-mail address");
                return;
            }

            // These assignments overwrite whatever the mail sender held before.
            MailSender.Host = MailServerSettings.Current.Host;
            MailSender.Password = MailServerSettings.Current.Password;
            MailSender.UserName = MailServerSettings.Current.User;
            MailSender.EnableSSL = MailServerSettings.Current.EnableSSL;

            try {
                MailSender.SendText(senderAddress, address, "Test e-mail from ZALVOTO Deploy", "Looks like it works!");
                // Setting Hidden before Visible makes the label change visibility even when it is
                // already showing from an earlier successful test.
                TestSentLabel.Visibility = Visibility.Hidden;
                TestSentLabel.Visibility = Visibility.Visible;
            }
            catch (Exception ex) {
                Prompt.Warning(ex);
            }
        }

        private void Email_OnValidate(object sender, ValidationEventArgs e) {
            var addresses = Parsing.SplitLines(e.Value.AsString(), false);
            e.IsValid = addresses.All(item => item.IsEmpty() || Network.IsEmailAddress(item));
            if (e.IsValid == false) {
                e.SetError("Please enter a valid e-mail address");
            }
        }
    }
}

#region Using Directives
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Authentication;
#endregion

namespace QuabeNix.ZALVOTODeploy.Authentication {
    /// <summary>
    /// Contains UI that allows the user to manage saved credentials.
    /// </summary>
    internal sealed partial class CredentialsPreferencesControl : UserControl {
        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialsPreferencesControl"/> class.
        /// </summary>
        public CredentialsPreferencesControl() {
            InitializeComponent();
            CredentialsList.ItemsSource = CredentialsViewModel.AllCredentials;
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
                return "Credentials";
            }
        }

        /// <summary>
        /// The stored credentials being edited; new ones when none is selected.
        /// </summary>
        private CredentialsViewModel Selected => CredentialsList.SelectedItem as CredentialsViewModel ?? new CredentialsViewModel();

        private void CredentialsList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            UserNameBox.Text = Selected.UserName;
            PasswordBox.Clear();
        }

        private void NewButton_Click(object sender, RoutedEventArgs e) {
            CredentialsList.SelectedItem = null;
            UserNameBox.Focus();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e) {
            Change(Selected, model => {
                model.UserName = UserNameBox.Text.Trim();
                model.Password = PasswordBox.SecurePassword;
                model.AcceptChanges();
            });
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e) {
            if (CredentialsList.SelectedItem is CredentialsViewModel selected) {
                Change(selected, model => model.Delete());
            }
        }

        /// <summary>
        /// Changes the stored credentials, then lists them again.
        /// </summary>
        private void Change(CredentialsViewModel model, System.Action<CredentialsViewModel> change) {
            try {
                change(model);
                CredentialsList.ItemsSource = CredentialsViewModel.AllCredentials;
            }
            catch (System.Exception exception) {
                QuabeNix.Controls.Prompt.Warning(exception);
            }
        }

        private void LocalSystemWhatsThisLink_Click(object sender, RoutedEventArgs e) {
            Application.Documentation.ShowTopic("Credentials", "LocalSystem");
        }
    }
}

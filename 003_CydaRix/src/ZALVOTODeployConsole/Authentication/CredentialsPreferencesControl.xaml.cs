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

        private void LocalSystemWhatsThisLink_Click(object sender, RoutedEventArgs e) {
            Application.Documentation.ShowTopic("Credentials", "LocalSystem");
        }
    }
}

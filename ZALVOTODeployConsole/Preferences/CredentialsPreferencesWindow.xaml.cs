namespace QuabeNix.ZALVOTODeploy.Preferences
{
    /// <summary>
    /// The credentials preferences in a window of their own, as the deployment window opens them.
    /// </summary>
    internal sealed partial class CredentialsPreferencesWindow
    {
        private CredentialsPreferencesWindow()
        {
            InitializeComponent();
        }

        public static void Open()
        {
            new CredentialsPreferencesWindow { Owner = App.MainWindow }.ShowDialog();
        }
    }
}

namespace QuabeNix.Authentication
{
    using System.Linq;
    using System.Windows.Controls;
    using QuabeNix.Controls;

    /// <summary>
    /// Chooses one of the stored credentials.
    /// </summary>
    public static class AllCredentialsWindow
    {
        /// <summary>
        /// Lets the user choose stored credentials, the given ones selected first; null when cancelled.
        /// </summary>
        [CanBeNull]
        public static CredentialsViewModel SelectCredentials([CanBeNull] CredentialsViewModel selected)
        {
            var list = new ListBox { ItemsSource = CredentialsViewModel.AllCredentials, DisplayMemberPath = nameof(CredentialsViewModel.UserName), MinWidth = 300, Height = 200 };
            list.SelectedItem = list.Items.Cast<CredentialsViewModel>().FirstOrDefault(item => item.UserName == selected?.UserName);
            return Prompt.AskOk("Credentials", list, () => list.SelectedItem != null) ? (CredentialsViewModel)list.SelectedItem : null;
        }
    }
}

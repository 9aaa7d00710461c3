namespace QuabeNix.Authentication
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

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
            var ok = new Button { Content = "OK", MinWidth = 75, IsDefault = true, Margin = new Thickness(6, 0, 0, 0) };
            var cancel = new Button { Content = "Cancel", MinWidth = 75, IsCancel = true, Margin = new Thickness(6, 0, 0, 0) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(list);
            panel.Children.Add(buttons);
            var window = new Window { Title = "Credentials", Content = panel, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize, WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current?.MainWindow };
            ok.Click += (sender, e) => window.DialogResult = list.SelectedItem != null;
            return window.ShowDialog() == true ? (CredentialsViewModel)list.SelectedItem : null;
        }
    }
}

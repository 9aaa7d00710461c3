namespace QuabeNix.Updating
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using QuabeNix.Application;

    /// <summary>
    /// The check for a newer version of the program: it shows the version that runs. The maker's update service is
    /// not reached from here, so the window names no newer version.
    /// </summary>
    public sealed class UpdateCheckWindow : Window
    {
        private UpdateCheckWindow()
        {
            var info = AppInfo.Entry;
            Title = "Check for Updates";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var close = new Button { Content = "Close", IsCancel = true, IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0), MinWidth = 75 };
            close.Click += (sender, e) => Close();
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = "{0} {1}".FormatWith(info.ProductName, info.Version) });
            panel.Children.Add(new TextBlock { Text = "No update service is available to check for a newer version.", Margin = new Thickness(0, 6, 0, 0) });
            panel.Children.Add(close);
            Content = panel;
        }

        /// <summary>
        /// Shows the window, or brings the one open to the front.
        /// </summary>
        public static void Open()
        {
            var window = System.Windows.Application.Current?.Windows.OfType<UpdateCheckWindow>().FirstOrDefault() ?? new UpdateCheckWindow { Owner = ProductApplication.ActiveWindow };
            window.Show();
            window.Activate();
        }
    }
}

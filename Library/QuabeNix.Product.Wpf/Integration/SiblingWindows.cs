namespace QuabeNix.Integration
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using QuabeNix.Application;
    using QuabeNix.Controls;

    /// <summary>
    /// Tells the user that ZALVOTO Inventory, the sibling product that the command opens, is not installed.
    /// </summary>
    public sealed class NotInstalledWindow : AAWindow
    {
        public NotInstalledWindow(bool isClientMode)
        {
            Title = "ZALVOTO Inventory";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock
            {
                MaxWidth = 400,
                TextWrapping = TextWrapping.Wrap,
                Text = isClientMode
                    ? "ZALVOTO Inventory is not installed on this computer. Install its console here, connected to the same central server as this console."
                    : "ZALVOTO Inventory is not installed on this computer.",
            });
            panel.Children.Add(new Button { Content = "OK", IsDefault = true, IsCancel = true, MinWidth = 75, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) });
            Content = panel;
        }
    }

    /// <summary>
    /// Shows that the console of ZALVOTO Inventory, a sibling product, is starting.
    /// </summary>
    public sealed class StartingZALVOTOSiblingWindow : AAWindow
    {
        private StartingZALVOTOSiblingWindow()
        {
            Title = "ZALVOTO Inventory";
            Content = new TextBlock { Text = "Starting ZALVOTO Inventory...", Margin = new Thickness(24) };
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Owner = ProductApplication.ActiveWindow;
        }

        /// <summary>
        /// Shows the window while the action starts the console on a background thread; a failure is shown
        /// to the user when the window closes.
        /// </summary>
        public static void Show([NotNull] Action start)
        {
            var window = new StartingZALVOTOSiblingWindow();
            window.Show();
            Task.Run(start).ContinueWith(
                task =>
                {
                    window.Close();
                    if (task.Exception != null)
                    {
                        Prompt.Warning(task.Exception.GetBaseException());
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}

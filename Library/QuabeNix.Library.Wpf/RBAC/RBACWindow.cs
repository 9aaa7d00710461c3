namespace QuabeNix.RBAC
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The roles of the program's users, in a grid, saved by the Save button.
    /// </summary>
    public sealed class RBACWindow : Window
    {
        public RBACWindow([NotNull] RBACViewModel viewModel)
        {
            Title = SharedStrings.RBAC_ToolBarButton_ToolTip;
            Width = 500;
            Height = 350;
            DataContext = viewModel;
            var save = new Button { Content = SharedStrings.Save_Button, IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(6), Padding = new Thickness(12, 2, 12, 2) };
            save.Click += (sender, e) =>
            {
                viewModel.Save();
                Close();
            };
            var panel = new DockPanel();
            DockPanel.SetDock(save, Dock.Bottom);
            panel.Children.Add(save);
            panel.Children.Add(new DataGrid { ItemsSource = viewModel.Roles, CanUserAddRows = true, CanUserDeleteRows = true });
            Content = panel;
        }
    }
}

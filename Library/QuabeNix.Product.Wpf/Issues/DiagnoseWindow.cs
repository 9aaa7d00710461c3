namespace QuabeNix.Issues
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using QuabeNix.Controls;
    using QuabeNix.Diagnostics;

    /// <summary>
    /// Shows an error: its message and the facts it carries.
    /// </summary>
    public static class DiagnoseWindow
    {
        public static void Show([NotNull] Error error, bool isModal = true)
        {
            var text = string.Join("\n", new[] { error.Message }.Concat(error.Data.Select(item => item.Key + ": " + item.Value)));
            var window = new AAWindow
                {
                    Title = error.TypeName,
                    Content = new TextBox { Text = text, IsReadOnly = true, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) },
                    Width = 500,
                    Height = 300,
                    Owner = System.Windows.Application.Current?.MainWindow,
                };
            if (isModal)
            {
                window.ShowDialog();
            }
            else
            {
                window.Show();
            }
        }
    }
}

namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using QuabeNix.Controls;

    /// <summary>
    /// Shows the step's title and whether it is enabled, the editor of its type, and its conditions, for the step that
    /// is its data context.
    /// </summary>
    internal sealed class PackageStepEditor : AAUserControl
    {
        private FrameworkElement _editor;

        [CanBeNull]
        public FrameworkElement Editor
        {
            get => _editor;
            set
            {
                _editor = value;
                var title = new TextBox();
                title.SetBinding(TextBox.TextProperty, new Binding(nameof(PackageStepViewModel.Title)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                var enabled = new CheckBox { Content = "Enabled" };
                enabled.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(PackageStepViewModel.IsEnabled)));
                Content = new StackPanel { Children = { new Label { Content = "Title" }, title, enabled, value, new PackageStepConditionsMain() } };
            }
        }
    }
}

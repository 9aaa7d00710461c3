namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System.Windows;
    using System.Windows.Controls;
    using QuabeNix.Controls;

    /// <summary>
    /// Shows the editor of a step's type, and the step's conditions, for the step that is its data context.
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
                Content = new StackPanel { Children = { value, new PackageStepConditionsMain() } };
            }
        }
    }
}

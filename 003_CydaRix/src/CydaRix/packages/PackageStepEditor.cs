namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System.Windows;
    using QuabeNix.Controls;

    /// <summary>
    /// Shows the editor of a step's type for the step that is its data context.
    /// </summary>
    internal sealed class PackageStepEditor : AAUserControl
    {
        [CanBeNull]
        public FrameworkElement Editor
        {
            get => Content as FrameworkElement;
            set => Content = value;
        }
    }
}

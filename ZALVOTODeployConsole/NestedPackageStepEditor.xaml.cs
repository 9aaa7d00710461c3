namespace QuabeNix.ZALVOTODeploy
{
    using System.Windows;
    using QuabeNix.ZALVOTODeploy.Packages;

    /// <summary>
    /// Edits a nested package step: the package it deploys, chosen with SelectPackageWindow.
    /// </summary>
    internal sealed partial class NestedPackageStepEditor
    {
        public NestedPackageStepEditor()
        {
            InitializeComponent();
        }

        private void ChoosePackage_Click(object sender, RoutedEventArgs e)
        {
            ((NestedPackageStepViewModel)DataContext).ChoosePackage();
        }
    }
}

/*
 * A user control for package step conditions that only loads its XAML layout.
 */
using System.Windows;

using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    /// <summary>
    /// Interaction logic for PackageStepConditionsControl.xaml
    /// </summary>
    public partial class PackageStepConditionsControl : AAUserControl
    {
        public PackageStepConditionsControl()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the library package sidebar: it loads its XAML layout and begins an automation
 * peer reset each time the grid's content changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using QuabeNix.Controls;
using QuabeNix.ZALVOTODeploy.Packages;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.Library
{
    /// <summary>
    /// Interaction logic for LibraryPackageSidebar.xaml
    /// </summary>
    public partial class LibraryPackageSidebar
    {
        public LibraryPackageSidebar()
        {
            InitializeComponent();
        }

        private void Grid_ContentChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.BeginResetAutomationPeer();
        }
    }
}

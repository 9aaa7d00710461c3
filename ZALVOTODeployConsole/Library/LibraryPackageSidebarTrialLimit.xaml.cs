/*
 * Code-behind for the trial-limit sidebar, an AAUserControl that only loads its XAML layout.
 */
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Library
{
    /// <summary>
    /// Interaction logic for LibraryPackageSidebarTrialLimit.xaml
    /// </summary>
    public partial class LibraryPackageSidebarTrialLimit : AAUserControl
    {
        public LibraryPackageSidebarTrialLimit()
        {
            InitializeComponent();
        }
    }
}

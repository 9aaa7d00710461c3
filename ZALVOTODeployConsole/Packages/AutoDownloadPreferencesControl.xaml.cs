/*
 * Code-behind for an auto-download preferences panel; it only loads its XAML.
 */
using System.Windows.Controls;
using QuabeNix.Controls;


namespace QuabeNix.ZALVOTODeploy.Packages
{
  public partial class AutoDownloadPreferencesControl : AAUserControl
  {
    public AutoDownloadPreferencesControl()
    {
      InitializeComponent();
    }
  }
}

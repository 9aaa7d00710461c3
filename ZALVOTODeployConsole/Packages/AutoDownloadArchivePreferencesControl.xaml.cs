/*
 * Code-behind for an archive auto-download preferences panel whose only logic selects all text in
 * a SpinEdit when that editor gains focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;

namespace QuabeNix.ZALVOTODeploy.Packages
{
  ///<summary>
  /// Interaction logic for AutoDownloadArchivePreferencesControl.xaml
  ///</summary>
  public partial class AutoDownloadArchivePreferencesControl : UserControl
  {
    #region Constructors (1)

    public AutoDownloadArchivePreferencesControl()
    {
      InitializeComponent();
    }

    #endregion Constructors


    #region Methods (1)

    // Private Methods (1) 

    private void SpinEdit_OnGotFocus(object sender, RoutedEventArgs e)
    {
      var spinEdit = sender as SpinEdit;

      if (spinEdit != null)
      {
        // Queued at Render priority instead of called directly, so the selection runs after the
        // current focus event has finished.
        Dispatcher.BeginInvoke((Action)(() => spinEdit.SelectAll()), DispatcherPriority.Render);
      }
    }

    #endregion Methods
  }
}

/*
 * Code-behind for the package step conditions panel. It handles a Goto routed command that opens a
 * package's window on its Conditions tab, and it records the nested PackageStepConditionsControl
 * once that control loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuabeNix.ZALVOTODeploy.Packages
{
  ///<summary>
  /// Interaction logic for PackageStepConditionsMain.xaml
  ///</summary>
  public partial class PackageStepConditionsMain : UserControl
  {
    #region Constructors (1)

    public PackageStepConditionsMain()
    {
      InitializeComponent();
    }

    #endregion


    #region Methods (3)

    // Public Methods (1) 

    /// <summary>
    /// Gets the step conditions control.
    /// </summary>
    /// <value>The step conditions control.</value>
    public PackageStepConditionsControl StepConditionsControl { get; private set; }


    // Private Methods (2) 

    private void Goto_OnExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      var package = e.Parameter as PackageViewModel;
      // A parameter that is not a PackageViewModel opens nothing, but the command is still marked
      // handled.
      if (package.IsNotNull())
      {
        PackageWindow.Open(package, null, null, PackageWindow.PackageTabs.Conditions);
      }
      e.Handled = true;
    }

    private void Goto_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Enabled only for a PackageViewModel parameter.
      e.CanExecute = e.Parameter is PackageViewModel;
      e.Handled = true;
    }

    #endregion


    //////////////////////////////////
    #region Events

    private void PackageConditionsControlLoaded(object sender, RoutedEventArgs e)
    {
      // Stays null until the Loaded event fires; a sender of another type sets it back to null.
      StepConditionsControl = sender as PackageStepConditionsControl;
    }
  }

  #endregion // Events
}

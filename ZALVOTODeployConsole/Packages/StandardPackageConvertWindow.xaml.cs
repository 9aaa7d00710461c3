/*
 * A modal dialog that opens each time PromptPackageConversion publishes. It is registered by the
 * method marked ViewModelEventInitializer. The package from the event becomes the DataContext, and
 * the dialog's result, shown over the application's active window, is written back to e.Result.
 * Save is available unless the package's shared lock is read-only. Running Save closes the dialog
 * with true.
 */
using System.Windows;
using System.Windows.Input;
using QuabeNix.Application;
using QuabeNix.Controls;
using static QuabeNix.ZALVOTODeploy.Packages.PackageDefinitionViewModel.CommandHandlers;
using QuabeNix.Protocol;

namespace QuabeNix.ZALVOTODeploy.Packages
{
	public partial class StandardPackageConvertWindow : AAWindow
	{
		private StandardPackageConvertWindow(PackageViewModel package)
		{
			this.Package = package;
			this.DataContext = package;
			this.InitializeComponent();
		}

		private PackageViewModel Package { get; }

		private static void Open(object sender, PromptPackageConversionArgs e)
		{
			e.Result = new StandardPackageConvertWindow(e.Package).ShowDialog(Types.GetActiveWindow(System.Windows.Application.Current));
		}

		private void Save_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.Package.SharedLock.LockState.IsNotOneOf(SharedLockState.ReadOnly);
			e.Handled = true;
		}

		private void Save_OnExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;
			this.Close(true);
		}

		[ViewModelEventInitializer]
		private static void ViewModelEventInitializer()
		{
			PromptPackageConversion.Published += Open;
		}
	}
}

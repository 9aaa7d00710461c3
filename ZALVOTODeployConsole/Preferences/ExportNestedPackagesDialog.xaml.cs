/*
 * Hosts a dialog that creates its view model in the constructor and sets it as the DataContext, so
 * the markup's bindings work against it. When the window closes, the dialog's result comes from
 * the view model's Canceled flag.
 */
using QuabeNix.Controls;
using QuabeNix.ZALVOTODeploy.ViewModel.Diagnose;
using QuabeNix.UI;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
    /// <summary>
    /// Interaction logic for ExportNestedPackagesDialog.xaml
    /// </summary>
    public partial class ExportNestedPackagesDialog : AAWindow, ICloseable
    {
        private ExportNestedPackagesViewModel _viewModel;

        public ExportNestedPackagesDialog()
        {
            InitializeComponent();
            _viewModel = new ExportNestedPackagesViewModel();
            DataContext = _viewModel;
        }

        /// <summary>
        /// Returns the same instance the bindings use, so callers can read its state after the
        /// dialog closes.
        /// </summary>
        public ExportNestedPackagesViewModel ViewModel { get { return _viewModel; } }

        protected override void OnClosing(CancelEventArgs e)
        {
            // A Canceled value of true gives a DialogResult of false, and false gives true.
            DialogResult = !_viewModel.Canceled;
            base.OnClosing(e);
        }

        /// <summary>
        /// Lets code that holds only an ICloseable close this window.
        /// </summary>
        void ICloseable.Close()
        {
            Close();
        }
    }
}

/*
 * A user control that publishes the package grid's current selection as a read-only dependency
 * property of package view models, refreshed on every grid selection change. An open command is
 * enabled only when exactly one row is selected, and it opens that package in a package window. A
 * filter box can be supplied from outside through a bindable property.
 */
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using QuabeNix.DevEx;
using System.Collections.Generic;
using System.Linq;

namespace QuabeNix.ZALVOTODeploy.Library
{
    using Packages;

    public partial class LibraryPackageAutoDownload : UserControl {

		public LibraryPackageAutoDownload() {
            InitializeComponent();
            // Seeds the property as soon as the grid exists, so bindings see a sequence before any
            // selection change. OfType drops selected items that are not package view models.
            SelectedPackages = _packageTree.SelectedItems.OfType<PackageViewModel>();
		}

		[NotNull]
		public static readonly System.Windows.DependencyProperty FilterBoxProperty = DependencyProperty.Register( nameof( FilterBox ), typeof( QuabeNix.General.FilterBox ), typeof( LibraryPackageAutoDownload ), new FrameworkPropertyMetadata( null ) );

		public QuabeNix.General.FilterBox FilterBox {
			get => (QuabeNix.General.FilterBox)GetValue( FilterBoxProperty );
			set => SetValue( FilterBoxProperty, value );
		}

		/// <summary>
		/// The key stays private so only this control can set the selection; outside code reads it
		/// through SelectedPackagesProperty.
		/// </summary>
		[NotNull]
		private static readonly DependencyPropertyKey _selectedPackagesProperty = DependencyProperty.RegisterReadOnly( nameof( SelectedPackages ), typeof( IEnumerable<PackageViewModel> ), typeof( LibraryPackageAutoDownload ), new FrameworkPropertyMetadata( null ) );

		public IEnumerable<PackageViewModel> SelectedPackages {
			get => (IEnumerable<PackageViewModel>)GetValue( SelectedPackagesProperty );
			private set => SetValue( _selectedPackagesProperty, value );
		}

		public static System.Windows.DependencyProperty SelectedPackagesProperty => _selectedPackagesProperty.DependencyProperty;

		private void _packageTree_OnSelectionChanged( object sender, GridSelectionChangedEventArgs e ) {
			// Each call assigns a new lazy query object, so the value changes and bound consumers
			// are notified. The query reads the grid's selection only when enumerated.
			SelectedPackages = _packageTree.SelectedItems.OfType<PackageViewModel>();
		}

        private void OpenCommand_CanExecute( object sender, CanExecuteRoutedEventArgs e ) {
            // The command defaults to disabled and stays disabled until the control has loaded.
            e.CanExecute = false;
            if( !IsLoaded ) return;
            e.CanExecute = _packageTree.SelectedItem is not null && _packageTree.SelectedItems.Count == 1;
        }

        private void OpenCommand_Executed( object sender, ExecutedRoutedEventArgs e ) {
            // The cast relies on CanExecute having allowed exactly one selected row.
            PackageWindow.Open( (PackageViewModel)_packageTree.SelectedItem, null );
        }
    }
}

/*
 * Code-behind for a grid of updated library packages, which takes its rows and its filter box
 * through dependency properties. SelectedPackages is a single collection owned by the control. The
 * grid selection is cleared whenever the items source is replaced, and printing goes through the
 * inner List control.
 */
using System.Collections.Generic;
using System.Windows;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy.Packages;

namespace QuabeNix.ZALVOTODeploy.Library
{
    /// <summary>
    /// Interaction logic for LibraryPackageUpdatedList.xaml
    /// </summary>
    public partial class LibraryPackageUpdatedList
    {
        [NotNull]
        public static readonly DependencyProperty FilterBoxProperty = DependencyProperty.Register(nameof(FilterBox), typeof(FilterBox), typeof(LibraryPackageUpdatedList), new FrameworkPropertyMetadata(null));

        [NotNull]
        public static readonly DependencyProperty PackagesProperty = DependencyProperty.Register(nameof(Packages), typeof(IEnumerable<LibraryPackageViewModel>), typeof(LibraryPackageUpdatedList), new FrameworkPropertyMetadata(null));

        #region Public Properties

        public FilterBox FilterBox
        {
            get => (FilterBox)GetValue(FilterBoxProperty);
            set => SetValue(FilterBoxProperty, value);
        }

        public IEnumerable<LibraryPackageViewModel>? Packages
        {
            get => (IEnumerable<LibraryPackageViewModel>?)GetValue(PackagesProperty);
            set => SetValue(PackagesProperty, value);
        }

        /// <summary>
        /// Created once per control and getter-only, so bindings to it always see the same
        /// instance.
        /// </summary>
        public SelectedLibraryPackagesCollection SelectedPackages { get; } = new();

        #endregion

        public LibraryPackageUpdatedList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every new items source starts with nothing selected, so no selection carries over from
        /// the previous rows.
        /// </summary>
        private void DataControlBase_OnItemsSourceChanged(object sender, DevExpress.Xpf.Grid.ItemsSourceChangedEventArgs e)
        {
            List.Grid.UnselectAll();
        }

        #region Printing

        /// <summary>
        /// Printing covers only List, wraps its columns, and passes invalidation on to List.
        /// </summary>
        protected override IEnumerable<DependencyObject?> PrintableChildren => new[] { List };
        protected override PrintableControl.BindingFlags BindingOptions => PrintableControl.BindingFlags.WrapColumns;
        protected override void InvalidatePrintSource() => ((IPrintSourceProviderBase)List)?.InvalidatePrintSource();

        #endregion Printing
    }
}

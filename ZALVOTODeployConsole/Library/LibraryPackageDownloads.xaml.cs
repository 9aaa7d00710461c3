/*
 * Code-behind for a grid of package download history rows (PackageDownloadHistoryViewModel). The
 * grid selection is mirrored into the read-only SelectedPackages property. The Open handler acts
 * on the single selected row, and the Redownload handler acts on a row sequence passed as the
 * command parameter. The progress column sorts by numeric progress, and the grid data is refreshed
 * when visibility changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.Download;
using QuabeNix.General;
using QuabeNix.MainTree;
using QuabeNix.ZALVOTODeploy.Packages;

namespace QuabeNix.ZALVOTODeploy.Library
{
    /// <summary>
    /// Interaction logic for LibraryPackageDownloads.xaml
    /// </summary>
    public partial class LibraryPackageDownloads
    {
        [NotNull]
        public static readonly DependencyProperty FilterBoxProperty = DependencyProperty.Register(nameof(FilterBox), typeof(FilterBox), typeof(LibraryPackageDownloads), new FrameworkPropertyMetadata(null));

        #region Public Properties

        public FilterBox FilterBox
        {
            get => (FilterBox)GetValue(FilterBoxProperty);
            set => SetValue(FilterBoxProperty, value);
        }

        #endregion

        #region Constructors

        public LibraryPackageDownloads()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Commands

        #region Go To Page

        /// <summary>
        /// Marks the event handled and passes the same parameter on to NavigationCommands.GoToPage,
        /// targeted at this control, only if that command can run.
        /// </summary>
        private void GotoPage_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            if (System.Windows.Input.NavigationCommands.GoToPage.CanExecute(e.Parameter, this))
                System.Windows.Input.NavigationCommands.GoToPage.Execute(e.Parameter, this);
        }

        private void GotoPage_OnCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        #endregion

        #region Open

        /// <summary>
        /// The command stays disabled until the control is loaded. A selected row with a null
        /// Package also gives false, because the null-propagated comparison with true fails.
        /// </summary>
        private void OpenCommand_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
            if (!IsLoaded) return;

            e.CanExecute = _packageList.SelectedItems.Count == 1 && (_packageList.SelectedItem as PackageDownloadHistoryViewModel)?.Package?.Node.DesiredVisible == true;
        }

        private void OpenCommand_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            // Does nothing unless the selected row holds a package, and opens the window with no
            // specific tab.
            if ((_packageList.SelectedItem as PackageDownloadHistoryViewModel)?.Package is PackageViewModel package)
                PackageWindow.Open(package, null, null, PackageWindow.PackageTabs.None);
        }

        #endregion

        #region Redownload (DownloadsAgain)

        private void Redownload_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // A parameter that is not a sequence of history rows gives null, so nothing downloads.
            // A row is kept only if its package exists, its node (cast to MainTreeNode) has a
            // warning and it has a library package version. For rows with no package, with no
            // warning, and with both set, only the third is downloaded.
            var packages = (e.Parameter as IEnumerable<PackageDownloadHistoryViewModel>)?.Select(item => item?.Package)
                .Where(item => item != null && ((MainTreeNode)item.Node).HasWarning && item.LibraryPackageVersion != null);

            packages?.ForEach(item => LibraryPackageVersionClient.Current.DownloadPackageVersion(item.Id, Environment.UserName));
        }

        private void Redownload_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Uses the same test as Redownload_Executed, so the command is enabled exactly when at
            // least one row would download.
            e.CanExecute = (e.Parameter as IEnumerable<PackageDownloadHistoryViewModel>)?.Select(item => item?.Package).Any(item => item != null && ((MainTreeNode)item.Node).HasWarning && item.LibraryPackageVersion != null) == true;
        }

        #endregion

        #endregion Commands

        public IEnumerable<PackageDownloadHistoryViewModel>? SelectedPackages
        {
            get => (IEnumerable<PackageDownloadHistoryViewModel>?)GetValue(SelectedPackagesProperty);
            private set => SetValue(_selectedPackagesProperty, value);
        }

        public static DependencyProperty SelectedPackagesProperty => _selectedPackagesProperty.DependencyProperty;

        [NotNull]
        private static readonly DependencyPropertyKey _selectedPackagesProperty = DependencyProperty.RegisterReadOnly(nameof(SelectedPackages), typeof(IEnumerable<PackageDownloadHistoryViewModel>), typeof(LibraryPackageDownloads), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Other row types, other columns, and pairs where either progress is null fall back to the
        /// grid's default comparison. Progress 0.3 against 0.7 gives a negative result, so that row
        /// sorts first in ascending order.
        /// </summary>
        private void _packageList_OnCustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            if (e.Row1 is not PackageDownloadHistoryViewModel hist1 || e.Row2 is not PackageDownloadHistoryViewModel hist2) return;

            if (e.Column == DownloadProgressColumn)
            {
                if (hist1.Progress == null || hist2.Progress == null) return;

                e.Result = hist1.Progress.Progress.CompareTo(hist2.Progress.Progress);
                e.Handled = true;
            }
        }

        private void _packageList_OnSelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e)
        {
            // OfType is deferred, so this is a filtered view over SelectedItems rather than a
            // copy. A new sequence is assigned on every change, so the change notification always
            // fires.
            SelectedPackages = _packageList.SelectedItems.OfType<PackageDownloadHistoryViewModel>();
        }

        private void UIElement_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _packageList?.RefreshData();
        }
    }
}

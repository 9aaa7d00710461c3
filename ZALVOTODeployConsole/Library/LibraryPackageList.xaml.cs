using System.Windows;
using System.Windows.Data;
using QuabeNix.General;

namespace QuabeNix.ZALVOTODeploy.Library
{
    /// <summary>
    /// The Packages tab of the library page: the catalog's packages, filtered by the page header's filter box, with
    /// the selected package's details and versions in the sidebar.
    /// </summary>
    internal sealed partial class LibraryPackageList : PrintableControl
    {
        [NotNull]
        public static readonly DependencyProperty FilterBoxProperty = DependencyProperty.Register(nameof(FilterBox), typeof(FilterBox), typeof(LibraryPackageList), new FrameworkPropertyMetadata(null));

        public LibraryPackageList()
        {
            InitializeComponent();
        }

        [NotNull]
        public SelectedLibraryPackagesCollection SelectedPackages { get; } = new SelectedLibraryPackagesCollection();

        [CanBeNull]
        public FilterBox FilterBox
        {
            get => (FilterBox)GetValue(FilterBoxProperty);
            set => SetValue(FilterBoxProperty, value);
        }

        /// <summary>
        /// Selects the package, as OnGotoPackageLibraryPageAndSelectPackage asks.
        /// </summary>
        public void SelectPackage([CanBeNull] LibraryPackageViewModel package)
        {
            if (package != null)
            {
                Grid.SelectRows(package);
                Grid.ScrollIntoView(package);
            }
        }

        /// <summary>
        /// Reads the catalog when the page first shows, and gives the header's filter box to both tabs' lists and the
        /// page's selection to the header's Download.
        /// </summary>
        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsAlreadyLoaded)
            {
                return;
            }

            var header = LibraryPageHeader.Current;
            FilterBox = header?.FilterBox;
            var page = LibraryPage.Current;
            if (page != null)
            {
                page.UpdatesList.FilterBox = header?.FilterBox;
                if (page.SelectedPackages == null)
                {
                    page.SelectedPackages = SelectedPackages;
                }

                header?.SetBinding(LibraryPageHeader.SelectedPackagesProperty, new Binding(nameof(LibraryPage.SelectedPackages)) { Source = page });
            }

            var library = PackageLibraryViewModel.Current;
            ErrorText.Text = library.TryUpdate() ?? string.Empty;
            UpdatesText.Text = library.HasUpdatedPackage ? DeployAppStrings.Updated_Package_Count_Format.Plural(library.UpdatedPackageCount) : string.Empty;
            UpdatesLink.IsEnabled = library.HasUpdatedPackage;
        }

        private void UpdatesLink_Click(object sender, RoutedEventArgs e)
        {
            PackageLibraryViewModel.Current.Commands.GotoPackageLibraryUpdatesPage();
        }
    }
}

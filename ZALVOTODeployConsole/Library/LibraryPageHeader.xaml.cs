/*
 * Code-behind for the library page header, which owns the filter box editor and exposes it through
 * FilterBox. It also holds a selected-packages collection and two link-visibility flags that
 * default to true. Changes to ShowUpdatesLink are re-raised as the ShowUpdatesLinkChanged event.
 * Current finds the header inside the main window, and the auto-downloads link navigates to the
 * library updates page.
 */
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.Library
{
    /// <summary>
    /// Interaction logic for LibraryPageHeader.xaml
    /// </summary>
    public partial class LibraryPageHeader
    {
        [NotNull]
        public static readonly DependencyProperty FilterBoxProperty = DependencyProperty.Register(nameof(FilterBox), typeof(FilterBox), typeof(LibraryPageHeader), new FrameworkPropertyMetadata(null));

        [NotNull]
        public static readonly DependencyProperty SelectedPackagesProperty = DependencyProperty.Register(nameof(SelectedPackages), typeof(SelectedLibraryPackagesCollection), typeof(LibraryPageHeader), new FrameworkPropertyMetadata(null));

        [NotNull]
        public static readonly DependencyProperty ShowAutoDownloadsLinkProperty = DependencyProperty.Register(nameof(ShowAutoDownloadsLink), typeof(bool), typeof(LibraryPageHeader), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// The change callback is what raises ShowUpdatesLinkChanged; without it the event would
        /// never fire.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty ShowUpdatesLinkProperty = DependencyProperty.Register(nameof(ShowUpdatesLink), typeof(bool), typeof(LibraryPageHeader), new FrameworkPropertyMetadata(true, OnShowUpdatesLinkChanged));

        /// <summary>
        /// Raised with the header as sender and the original property change arguments.
        /// </summary>
        public event DependencyPropertyChangedEventHandler? ShowUpdatesLinkChanged;

        #region Public Properties

        public FilterBox FilterBox
        {
            get => (FilterBox)GetValue(FilterBoxProperty);
            set => SetValue(FilterBoxProperty, value);
        }

        public SelectedLibraryPackagesCollection SelectedPackages
        {
            get => (SelectedLibraryPackagesCollection)GetValue(SelectedPackagesProperty);
            set => SetValue(SelectedPackagesProperty, value);
        }

        public bool ShowAutoDownloadsLink
        {
            get => GetValue<bool>(ShowAutoDownloadsLinkProperty);
            set => SetValue(ShowAutoDownloadsLinkProperty, value);
        }

        public bool ShowUpdatesLink
        {
            get => GetValue<bool>(ShowUpdatesLinkProperty);
            set => SetValue(ShowUpdatesLinkProperty, value);
        }

        #endregion Public Properties

        #region Static Accessors

        /// <summary>
        /// Searches the main window's tree on every access, inside ViewModelThreads.Invoke. The
        /// result is nullable, so callers must handle a missing header.
        /// </summary>
        public static LibraryPageHeader? Current => ViewModelThreads.Invoke(() => App.MainWindow.FindChild<LibraryPageHeader>());

        #endregion

        #region Constructors

        public LibraryPageHeader()
        {
            InitializeComponent();

            // Runs after InitializeComponent so that the named FilterBoxEditor exists; from then
            // on FilterBox points at this header's own editor.
            FilterBox = FilterBoxEditor;
        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// The auto-download packages are listed on the Updates tab, below the updated library packages.
        /// </summary>
        private void AutoDownloadsLink_Click(object sender, RoutedEventArgs e)
        {
            PackageLibraryViewModel.Current.Commands.GotoPackageLibraryUpdatesPage();
        }

        /// <summary>
        /// The cast holds because the property is registered with LibraryPageHeader as owner. The
        /// callback runs only when the effective value actually changes, so the event does too.
        /// </summary>
        private static void OnShowUpdatesLinkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LibraryPageHeader)d).ShowUpdatesLinkChanged?.Invoke(d, e);
        }

        #endregion Event Handlers
    }
}

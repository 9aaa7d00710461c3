/*
 * A user control that shows when the Spiceworks cache last synced. The text is set on load and
 * recomputed whenever the group client reports an updated collection. One shared handler delegate
 * is subscribed on Loaded and removed on Unloaded, so a control that has been unloaded stops
 * reacting. Updates pass through ViewModelThreads.BeginInvoke before the text block is touched,
 * and the hyperlink opens the preferences window on the Spiceworks settings view model.
 */
using System.Windows;
using System.Windows.Input;
using QuabeNix.Controls;
using QuabeNix.ZALVOTODeploy.Preferences;
using QuabeNix.Preferences;
using QuabeNix.Spiceworks;
using Command = System.Windows.Input.ICommand;

namespace QuabeNix.ZALVOTODeploy.Spiceworks
{
    public partial class SpiceworksCacheSyncStatus : AAUserControl
    {
        [NotNull]
        public static readonly RoutedUICommand SyncSelectedGroup = GeneralCommands.NewCommand(typeof(SpiceworksCacheSyncStatus), nameof(SyncSelectedGroup));

        [NotNull]
        public static readonly DependencyProperty ShowLongDateProperty = DependencyProperty.Register("ShowLongDate", typeof(bool), typeof(SpiceworksCacheSyncStatus), new FrameworkPropertyMetadata(false));

        [NotNull]
        public static readonly DependencyProperty ShowSyncGroupButtonProperty = DependencyProperty.Register("ShowSyncGroupButton", typeof(bool), typeof(SpiceworksCacheSyncStatus), new FrameworkPropertyMetadata(false));

        public SpiceworksCacheSyncStatus()
        {
            InitializeComponent();
            Loaded += (sender, e) => ShowLastSync();
            // Kept in a local so that Unsubscribe gets the exact delegate Subscribe received. The
            // collection id is ignored and the whole text is rebuilt.
            System.Action<SpiceworksCollectionId> updated = id => ViewModelThreads.BeginInvoke(ShowLastSync);
            Loaded += (sender, e) => SpiceworksGroupClient.Current.Updated.Subscribe(updated);
            Unloaded += (sender, e) => SpiceworksGroupClient.Current.Updated.Unsubscribe(updated);
        }

        public bool ShowLongDate
        {
            get => this.GetValue<bool>(ShowLongDateProperty);
            set => SetValue(ShowLongDateProperty, value);
        }

        public bool ShowSyncGroupButton
        {
            get => this.GetValue<bool>(ShowSyncGroupButtonProperty);
            set => SetValue(ShowSyncGroupButtonProperty, value);
        }

        /// <summary>
        /// Shows when the cache was last synced, its date long or short as ShowLongDate says.
        /// </summary>
        private void ShowLastSync() => LastSyncText.Text = SpiceworksCache.LastSync is System.DateTime time ? "Last synced " + time.ToString(ShowLongDate ? "F" : "g") : "Never synced";

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e) => PreferencesWindow.Open<SpiceworksSettingsViewModel>();
    }
}

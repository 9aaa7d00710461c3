using System.Windows;
using System.Windows.Input;
using QuabeNix.Controls;
using QuabeNix.ZALVOTODeploy.Preferences;
using QuabeNix.Preferences;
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

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e) => PreferencesWindow.Open<SpiceworksSettingsViewModel>();
    }
}

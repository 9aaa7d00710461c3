namespace QuabeNix.ZALVOTODeploy.Schedules {

    /// <summary>
    /// Interaction logic for ScheduleOfflineSettingsControl.xaml
    /// </summary>
    internal sealed partial class ScheduleOfflineSettingsControl {

        /// <summary>
        /// InitializeComponent must run before any named XAML element is used.
        /// </summary>
        public ScheduleOfflineSettingsControl() {
            InitializeComponent();
        }
    }
}

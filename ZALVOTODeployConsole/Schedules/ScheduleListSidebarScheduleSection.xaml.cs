/*
 * Sidebar section that lists a schedule's triggers and drives a three-state enabled checkbox from
 * the current selection. When the selection changes, SelectedTriggersChanged recomputes
 * AreSelectedTriggersEnabled as true, false or null (mixed) while the freeze flag is set, so the
 * property callback does not write that summary back to the triggers. When the user sets the
 * property to true or false, the callback applies it to every selected trigger and accepts changes
 * on the schedule in the DataContext. Double-clicking an item requests opening the schedule for
 * editing.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.ScheduleTriggers;
#nullable enable annotations

namespace QuabeNix.ZALVOTODeploy.Schedules {

    public partial class ScheduleListSidebarScheduleSection : AAUserControl {

        /// <summary>
        /// If true don't process OnAreSelectedTriggersEnabledChanged. 
        /// Used to reset after SelectedTriggersChanged.
        /// </summary>
        private bool _freezeEnabledChanged = false;

        #region Constructor

        public ScheduleListSidebarScheduleSection() {
            InitializeComponent();

            this.SelectedTriggers.Changed.Subscribe(this.SelectedTriggersChanged);
            // The list box is given this same collection as its selected objects, so the Changed
            // subscription above keeps AreSelectedTriggersEnabled in step with the list box
            // selection.
            this._listBox.SelectedObjects = this.SelectedTriggers;
        }
        #endregion

        #region Properties

        public ScheduleTriggerViewModelCollection SelectedTriggers { get; } = new();

        #region AreSelectedTriggersEnabled - DP
        /// <summary>
        /// DependencyProperty for <see cref="AreSelectedTriggersEnabled"/>
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty AreSelectedTriggersEnabledProperty = DependencyProperty.Register(nameof(AreSelectedTriggersEnabled), typeof(bool?), typeof(ScheduleListSidebarScheduleSection),
            new FrameworkPropertyMetadata(null, OnAreSelectedTriggersEnabledChanged));

        /// <summary>
        /// Property for triggers enabled.
        /// Null if the selected triggers are partly enabled.
        /// </summary>
        public bool? AreSelectedTriggersEnabled {
            get => (bool?)GetValue(AreSelectedTriggersEnabledProperty);
            set => SetValue(AreSelectedTriggersEnabledProperty, value);
        }
        #endregion

        // This is the model in the DataContext which is in the sidebar
        private ScheduleViewModel? SelectedViewModel => DataContext as ScheduleViewModel;

        #endregion

        #region Events

        private void ListItemDoubleClicked(object sender, MouseButtonEventArgs e) {
            // Posts the open request with the sidebar's schedule and the first selected trigger,
            // or null for the trigger when nothing is selected.
            ViewModelThreads.BeginInvoke(() => {
                ScheduleViewModel.CommandHandlers.OnOpenForEditPublish(new ScheduleViewModel.OpenScheduleEventArgs(SelectedViewModel!, SelectedTriggers.FirstOrDefault()));
            });
        }

        private static void OnAreSelectedTriggersEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Null means a mixed selection and carries no value to apply, so it is ignored.
            if (e.NewValue is not bool enabled)
                return;

            var section = (ScheduleListSidebarScheduleSection)d;

            // Only process when this changes from actual value
            if (section is not null && !section._freezeEnabledChanged) {
                section.SelectedTriggers.ForEach(item => item.IsEnabled = enabled);
                // Requires a ScheduleViewModel in the DataContext; AcceptChanges commits the
                // trigger edits made just above.
                section.SelectedViewModel!.AcceptChanges();
            }
        }

        private void SelectedTriggersChanged(object? sender, NotifyListChangedEventArgs<ScheduleTriggerViewModel> e) {
            try {
                this._freezeEnabledChanged = true;

                // Example: an empty selection passes this first All check and reports true, while
                // one enabled and one disabled trigger fail both checks and yield null.
                if (this.SelectedTriggers.All(item => item.IsEnabled))
                    this.AreSelectedTriggersEnabled = true;

                else if (this.SelectedTriggers.All(item => !item.IsEnabled))
                    this.AreSelectedTriggersEnabled = false;

                else
                    this.AreSelectedTriggersEnabled = null;
            } finally {
                // Cleared in finally so that an exception while setting the property cannot leave
                // later user edits permanently ignored.
                this._freezeEnabledChanged = false;
            }
        }
        #endregion
    }
}

/*
 * Code-behind for the window that edits one schedule, opened through the schedule view model's
 * open-for-edit event. OpenWindow reuses a visible window already showing the same saved schedule,
 * or creates a new one. It binds either a clone of the stored schedule or a new schedule seeded
 * from the last saved stop settings. The window follows the schedule list, closing when its
 * schedule is removed, and counts itself as unsaved while its schedule has changes. Saving accepts
 * the changes, logs and tracks the save, runs the caller's post-save action and stores the stop
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.ZALVOTODeploy.Help;
using QuabeNix.ZALVOTODeploy.Targets;
using QuabeNix.Protocol;
using QuabeNix.Analytics;
using QuabeNix.Authentication;
using DevExpress.Xpf.Core;

namespace QuabeNix.ZALVOTODeploy.Schedules {
    [UsedImplicitly]
    internal sealed partial class ScheduleWindow : AAWindow, ITargetEditorWindow, IUnsavedWindow {
        /// <summary>
        /// Id of the edited schedule after it was removed from the list, kept until an added item
        /// with the same id is rebound.
        /// </summary>
        private ScheduleId _scheduleToLoad;

        /// <summary>
        /// Adds one to the "Schedule" count when this window's saved schedule has changes; the
        /// first such window creates the entry at 0 and raises it to 1.
        /// </summary>
        public void GetUnsavedWindows(object sender, Dictionary<string, int> arg) {
            if (Schedule != null && Schedule.Id != null) {
                if (Schedule.IsChanged) {
                    if (!arg.ContainsKey("Schedule")) {
                        arg["Schedule"] = 0;
                    }

                    arg["Schedule"]++;
                }
            }
        }

        public ScheduleWindow() {
            // Registers for unsaved-window counting, then loads the XAML, restores the stored
            // window size and subscribes to schedule list changes.
            AppViewModelBase.Current.RegisterForUnsavedWindows(this);
            InitializeComponent();

            using (var settings = this.Settings()) {
                settings.ReadWindowSize(this);
            }

            FocusManager.SetFocusedElement(this, Tabs);
            ScheduleViewModel.AllSchedules.Changed.Subscribe(ScheduleListChanged);
        }

        private void ScheduleListChanged(object sender, NotifyCollectionChangedEventArgs<ScheduleViewModel> e) {
            // Runs later on the view-model thread. Removing the edited schedule unbinds the window
            // and remembers its id; an added item with that id, even in the same change, rebinds
            // it.
            ViewModelThreads.BeginInvoke(() => {
                // handle if we're editing the schedule and it's removed
                if (e.HasOldItem && Schedule != null && Schedule.Id != null) {
                    if (e.OldItems.Select(item => item.Id).Contains(Schedule.Id)) {
                        _scheduleToLoad = Schedule.Id;
                        DataContext = null;
                    }
                }

                // handle when we are in "reschedule" mode and the schedule has been replaced
                if (e.HasNewItem && _scheduleToLoad != null) {
                    var item = e.NewItems.FirstOrDefault(item => item.Id == _scheduleToLoad);
                    if (item != null) {
                        DataContext = item;
                        _scheduleToLoad = null;
                    }
                }

                // A change that removes and re-adds the schedule at once leaves the window bound
                // and open, while a plain Remove of it leaves DataContext null and closes the
                // window.
                if (e.Change == NotifyCollectionChange.Remove && DataContext == null) {
                    Close();
                }
            });
        }

        /// <summary>
        /// First open schedule window, looked up on the view-model thread, or null when none is
        /// open.
        /// </summary>
        public static ScheduleWindow Current => ViewModelThreads.Invoke(() => App.Current.Windows.OfType<ScheduleWindow>().FirstOrDefault());

        private ScheduleViewModel Schedule => DataContext as ScheduleViewModel;

        private void CloseCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            SharedLockClient.Current.ReleaseLock(Schedule.SharedLock.Lock);
            Schedule.SharedLock.Dispose();
            Close();
        }

        private static void CommandHandlersOnRequestClonedSchedules(Dictionary<ScheduleId, ScheduleViewModel> e) {
            // Each requested id whose schedule is open in a visible window gets that window's
            // model as its value, so the caller gets the copy being edited; other entries keep
            // their values.
            e.Select(item => GetScheduleWindow(item.Key)) // get the open window of each requested schedule
             .Where(item => item != null)
             .AsList()
             .Select(item => item.DataContext)
             .OfType<ScheduleViewModel>() // get their view models
             .ForEach(item => {
                 if (e.ContainsKey(item.Id)) { // if we are requesting the model
                     e[item.Id] = item; // add the already open model
                 }
             });
        }

        [CanBeNull]
        private static ScheduleWindow GetScheduleWindow([CanBeNull] ScheduleId id) {
            // Only searched on the UI thread; from any other thread no window is found. Matches a
            // visible window holding the same saved schedule, never a new one.
            if (ViewModelThreads.CanInvokeDirectly) {
                var scheduleWindow = App.Current.Windows
                                        .OfType<ScheduleWindow>()
                                        .FirstOrDefault(item => id != null && item.Schedule != null && !item.Schedule.IsNew && item.Schedule.Id == id && item.IsVisible);
                // A found window is also brought to the front, including during cloned-schedule
                // requests.
                scheduleWindow?.Activate();
                return scheduleWindow;
            }

            return null;
        }

        [ViewModelEventInitializer]
        private static void InitializeViewModelListeners() {
            ScheduleViewModel.CommandHandlers.OnOpenForEdit.Published += OnOpenForEdit_Published;
            ScheduleViewModel.CommandHandlers.RequestClonedSchedules.Published += CommandHandlersOnRequestClonedSchedules;
        }

        private static void OnOpenForEdit_Published(ScheduleViewModel.OpenScheduleEventArgs args) {
            Prompt.ShowWaitPointer();
            OpenWindow(args);
        }

        private static void OpenWindow(ScheduleViewModel.OpenScheduleEventArgs args) {
            // A window already editing this saved schedule is reused with its current model;
            // otherwise a new window starts unbound.
            var window = GetScheduleWindow(args.Schedule.Id);
            if (window == null) {
                window = new ScheduleWindow();
            }

            // Replaced on every open, so only the latest caller's action runs after a save.
            window.PostSaveAction = args.PostAction;

            using (var settings = window.Settings()) {
                if (window.DataContext == null) {
                    var scheduleViewModel = args.Schedule;
                    // A saved schedule that is the stored instance is cloned, so the window edits
                    // a copy. A new schedule or an existing copy instead gets the last saved stop
                    // settings, with the fail count raised to at least 1 (a stored 0 becomes 1).
                    if (!scheduleViewModel.IsNew && ScheduleViewModel.Get(scheduleViewModel.Id) == scheduleViewModel) {
                        scheduleViewModel = scheduleViewModel.Clone();
                    } else {
                        // keep track of the last stop after fail count so as to save typing later
                        scheduleViewModel.StopAfterFailCount = Math.Max(settings.ReadInt("Last StopAfterFailCount", scheduleViewModel.StopAfterFailCount), 1);
                        scheduleViewModel.StopAfterSuccess = settings.ReadBoolean("Last StopAfterSuccess", scheduleViewModel.StopAfterSuccess);
                        scheduleViewModel.StopAfterFailCountEnabled = settings.Read("Last StopAfterFailCountEnabled", scheduleViewModel.StopAfterFailCountEnabled);
                    }

                    window.DataContext = scheduleViewModel;
                }

                if (args.Trigger != null) {
                    // A trigger passed in is added even when an open window is reused.
                    window.Schedule.ScheduleTriggers.Add(args.Trigger);
                }

                if (args.SelectedTabType == ScheduleViewModel.ScheduleSelectedTabTypes.Triggers) {
                    // Before loading, selecting the triggers tab waits for Loaded. The added
                    // trigger is then matched by id and selected, and the current selection is
                    // kept when no match is found.
                    if (!window.IsLoaded) {
                        window.Loaded += (sender, eventArgs) => {
                            window.Tabs.SelectedIndex = 0;
                            if (args.Trigger != null) {
                                var list = window.ScheduleTriggersEditor.GetList();
                                if (list != null) {
                                    list.SelectedItem = window.Schedule.ScheduleTriggers.FirstOrDefault(item => item.Id == args.Trigger.Id) ?? list.SelectedItem;
                                }
                            }
                        };
                    } else {
                        window.Tabs.SelectedIndex = 0;
                    }
                }

                window.Show();
            }
        }

        [CanBeNull]
        private Action PostSaveAction { get; set; }

        private void SaveCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e) {
            e.CanExecute = false;
            if (!IsLoaded) return;
            try {
                // Saving needs a loaded window, a bound schedule, modify permission and a lock not
                // held by someone else. Any error while checking is logged and disables saving.
                e.CanExecute = IsLoaded && this.Schedule != null && Schedule.RBACManager.HasPermissionToModify && Schedule.SharedLock.LockState.IsNotOneOf(SharedLockState.LockHeldByOther);
            } catch (Exception ex) {
                Diagnostics.Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Without targets nothing is saved: the user is warned, the second tab is selected and
            // the window stays open.
            if (this.Schedule.Targets.IsEmpty()) {
                Prompt.Notify(DeployAppStrings.Warning_Add_Targets, MessageBoxResult.OK);
                Tabs.SelectedIndex = 1;
                return;
            }

            if (DataContext is ScheduleViewModel schedule) {
                // Read before AcceptChanges, so the created-or-edited choice and the log entry
                // reflect the state before saving.
                var isNew = Schedule.IsNew;
                // A blocked save returns without closing the window.
                if (schedule.RBACManager.SaveScheduleBlocked(isNew)) {
                    return;
                }

                schedule.AcceptChanges();
                schedule.RBACManager.LogScheduleSaved(isNew);

                Analytics.MixPanelAnalyticTracker.Current.TrackSingleEvent(
                    isNew
                        ? AnalyticEventName.ScheduleCreated
                        : AnalyticEventName.ScheduleEdited,
                    Analytics.AnalyticsUsersClient.Current.GetAnalyticsUserId(User.Current.ID),
                    new {
                        Schedule_Name = this.Schedule.Name,
                        Trigger_Types = string.Join(" | ", this.Schedule.ScheduleTriggers.Select(item => item.Summary.ToString())),
                        TargetCount = this.Schedule.TargetCount,
                        PackageCount = this.Schedule.PackageCount,
                        ZALVOTOConnect_ScheduleOption_ScheduleActive = this.Schedule.IsEnabled.ToString(),
                    },
                    Analytics.AnalyticsSettings.Current.UseAnalytics);

                // Runs only after a save that was neither blocked nor stopped for missing targets.
                PostSaveAction?.Invoke();

                // OpenWindow reads these values back to seed the stop settings of the next new
                // schedule.
                using (var settings = this.Settings()) {
                    settings.WriteInt("Last StopAfterFailCount", schedule.StopAfterFailCount);
                    settings.WriteBoolean("Last StopAfterSuccess", schedule.StopAfterSuccess);
                    settings.WriteBoolean("Last StopAfterFailCountEnabled", schedule.StopAfterFailCountEnabled);
                }
            }

            // Also reached when DataContext is not a schedule, closing the window without saving.
            Close();
        }

        private void Tabs_OnSelectionChanged(object sender, TabControlSelectionChangedEventArgs e) {
            if (e.NewSelectedItem is DXTabItem tabItem) {
                // Tabs not matched below keep the general schedule help topic.
                var helpTopic = HelpTopics.Schedule;
                if (tabItem == targetsTab) {
                    helpTopic = HelpTopics.Schedule_Part3Targets;
                } else if (tabItem == TriggersTab) {
                    helpTopic = HelpTopics.Schedule_Part2Settings;
                } else if (tabItem == OptionsTab) {
                    helpTopic = HelpTopics.Schedule_Part4DeploySettings;
                } else if (tabItem == ComputerHistoryTab) {
                    helpTopic = HelpTopics.Schedule_Part5Complete;
                }

                Application.Documentation.SetHelpTopic(this, helpTopic);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            using var settings = this.Settings();
            // Stores the open tab, which Window_Loaded restores the next time a saved schedule is
            // opened.
            settings.WriteInt(@"Last Tab", Tabs.SelectedIndex);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            this.TargetsBox.ComputerNameBox.Focus();
            if (Schedule != null) {
                if (!Schedule.IsNew) {
                    using var settings = this.Settings();
                    // New schedules keep the default tab. Saved ones reopen on the stored tab,
                    // passed through MakeInRange with the first and last tab index.
                    Tabs.SelectedIndex = settings.ReadInt("Last Tab", Tabs.SelectedIndex).MakeInRange(0, Tabs.Items.Count - 1);
                }
            }
        }
    }
}

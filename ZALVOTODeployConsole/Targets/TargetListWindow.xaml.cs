/*
 * Window for editing a target list. It is opened through Open, which reuses a visible window
 * already editing the same saved list or otherwise edits a clone. Save accepts the changes, logs
 * the save, passes the list id to the optional callback and closes; closing releases the list's
 * shared lock if a list is loaded. While open, the window listens to the global target list
 * collection. When its list is removed, it clears the DataContext and remembers the id, and when a
 * list with that id is added again, it loads that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Protocol;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.Help;
using QuabeNix.RBAC;
#nullable enable annotations

namespace QuabeNix.ZALVOTODeploy.Targets {

    /// <summary>
    /// Interaction logic for TargetListWindow.xaml
    /// </summary>
    internal sealed partial class TargetListWindow : AAWindow, ITargetEditorWindow, IUnsavedWindow {

        /// <summary>
        /// Invoked with the target list's id after saving.
        /// </summary>
        Action<TargetListId>? _callBackOnSave = null;

        /// <summary>
        /// Used after a target has been deleted or overwritten and the edited target needs to be restored.
        /// </summary>
        TargetListId? _targetListToLoad = null;

        #region Constructor/Open

        TargetListWindow() {
            DataContextChanged += (sender, args) => UpdateHelpTopic();

            // Registration lets GetUnsavedWindows count this window when the application asks for
            // windows with unsaved changes.
            AppViewModelBase.Current.RegisterForUnsavedWindows(this);

            InitializeComponent();

            // The window size is read from a settings scope that is disposed right after reading.
            using (var settings = ControlExtensions.Settings(this))
                settings.ReadWindowSize(this);

            UpdateHelpTopic();

            TargetListViewModel.AllTargetLists.Changed.Subscribe(this.TargetListsChanged);
            // Unsubscribing on close stops the static collection from holding this window and
            // calling into it after it has closed.
            Closed += (sender, args) => TargetListViewModel.AllTargetLists.Changed.Unsubscribe(this.TargetListsChanged);
        }

        TargetListWindow(TargetListViewModel list)
            : this() {
            DataContext = list;
        }

        [CanBeNull]
        TargetListViewModel? TargetList => DataContext as TargetListViewModel;

        public void GetUnsavedWindows(object sender, Dictionary<string, int> arg) {
            // Only lists that already have an id and have changes are counted, adding one per
            // window; two such open windows leave the "Target List" entry at 2.
            if (TargetList is not null && TargetList.TargetListId is not null && TargetList.IsChanged) {
                if (!arg.ContainsKey("Target List"))
                    arg["Target List"] = 0;

                arg["Target List"] += 1;
            }
        }

        public static void Open(TargetListViewModel list, Action<TargetListId>? callBackOnSave = null) {
            Prompt.ShowWaitPointer();

            TargetListWindow? window = null;

            // Reuse an open window that edits the same target list.
            if (App.Current.CheckAccess())
                window = App.Current.Windows.OfType<TargetListWindow>().FirstOrDefault(item => item.TargetList?.TargetListId is not null && item.TargetList.TargetListId == list.TargetListId && item.IsVisible);

            if (window is null) {
                // Edit a copy of the list.
                list = list.Clone();

                window = new TargetListWindow(list);
            }

            // A reused window's previous callback is replaced by this one, even when this one is
            // null.
            window._callBackOnSave = callBackOnSave;

            window.Show();
            window.Activate();
        }
        #endregion

        #region Events

        private void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Save is available only after loading, for a non-empty list whose shared lock is not
            // being released and which the user may modify.
            e.CanExecute = IsLoaded && TargetList is not null && TargetList.Targets.IsNotEmpty() && TargetList.SharedLock.LockState.IsNotOneOf(SharedLockState.BeingReleased) && TargetList.RBACManager.HasPermissionToModify;
        }

        private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            if (TargetList is null)
                return;

            // A missing id means the list has never been saved; this flag drives both the block
            // check and how the save is logged.
            var isNew = TargetList.TargetListId is null;

            if (TargetList.RBACManager.SaveTargetListBlocked(isNew))
                return;

            Prompt.ShowWaitPointer();

            TargetList.AcceptChanges();

            // Log last as won't get target roles until save from server is run -- meaning can't log target changes if they already exist since they could be deleted after we find them.
            TargetList.RBACManager.LogTargetListSaved(isNew);

            // The null-forgiving operator assumes AcceptChanges has given a new list its id by
            // this point.
            this._callBackOnSave?.Invoke(TargetList.TargetListId!);

            // Closing runs Window_Closing, which releases the shared lock.
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void PrintCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = TargetList is not null;
        }

        /// <summary>
        /// Prints the list: its name, description and computers (TargetListXtraReport).
        /// </summary>
        private void PrintCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            // PrintCommand_CanExecute keeps this from running when there is no list.
            new Reports.TargetListXtraReport(TargetList!).CreateDocument(false);
        }

        void TargetListsChanged(object? sender, Containers.NotifyCollectionChangedEventArgs<TargetListViewModel> e) {
            // The work is posted through ViewModelThreads, so DataContext changes happen after the
            // collection event has returned.
            ViewModelThreads.BeginInvoke(() => {
                // See if we know which target is ours.
                if (e.HasOldItem && TargetList is not null) {
                    if (TargetList.TargetListId is not null) {
                        // Example: if the list with this window's id is deleted or overwritten,
                        // the id moves to _targetListToLoad and the window shows no list until a
                        // replacement arrives.
                        if (e.OldItems.Select(item => item.TargetListId).Contains(TargetList.TargetListId)) {
                            _targetListToLoad = TargetList.TargetListId;

                            DataContext = null;
                        }
                    }
                }

                if (e.HasNewItem) {
                    if (_targetListToLoad is not null) {
                        // Only the first new item with the remembered id is loaded; the id is then
                        // cleared, so later additions are ignored.
                        var toLoad = e.NewItems.FirstOrDefault(item => item.TargetListId == _targetListToLoad);

                        if (toLoad is not null) {
                            DataContext = toLoad;
                            _targetListToLoad = null;
                        }
                    }
                }
            });
        }

        private void Window_Closing(object sender, CancelEventArgs e) {
            // If SharedLock hasn't been released do so now.
            if (TargetList is not null) {
                // The lock is released with the client and then its holder is disposed; this runs
                // on save, cancel and any other close.
                SharedLockClient.Current.ReleaseLock(TargetList.SharedLock.Lock);
                TargetList.SharedLock.Dispose();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            NameBox.Focus();
        }

        #endregion

        #region Other

        void UpdateHelpTopic() {
            // Lists without an id get the single-target topic and saved lists get the manage-lists
            // topic; this is re-evaluated on every DataContext change.
            HelpTopic helpTopic = (TargetList?.TargetListId is null) ? ZALVOTODeploy.Help.HelpTopics.Target : ZALVOTODeploy.Help.HelpTopics.Manage_Target_Lists;

            Application.Documentation.SetHelpTopic(this, helpTopic);
        }

        #endregion

    }
}

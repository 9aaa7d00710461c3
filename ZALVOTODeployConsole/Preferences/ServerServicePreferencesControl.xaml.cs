/*
 * Lets the user start and stop the background service and change the account it runs under,
 * keeping the Start and Stop commands' enabled state in step with the service. When the data
 * context changes, the control moves its property-changed subscription from the old service view
 * model to the new one. Each property change then asks WPF's command manager to query the
 * CanExecute handlers again. Both handlers report false until the control is loaded, and also
 * whenever reading the service state throws.
 */
#region Using Directives
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuabeNix.Authentication;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.Preferences;
using QuabeNix.Services;
using Log = QuabeNix.Diagnostics.Log;
#endregion

namespace QuabeNix.ZALVOTODeploy.Preferences {
    /// <summary>
    /// Contains UI that allows the user to manage the background service.
    /// </summary>
    [PreferencesPanel(typeof(ServerServiceViewModel))]
    internal sealed partial class ServerServicePreferencesControl : UserControl {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerServicePreferencesControl"/> class.
        /// </summary>
        public ServerServicePreferencesControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the title of this preferences control.
        /// </summary>
        /// <value>
        /// The title of this control.
        /// </value>
        [UsedImplicitly]
        public string Title {
            get {
                return "Background Service";
            }
        }

        private void ChangeUserLink_Click(object sender, RoutedEventArgs e) {
            try {
                // The stored credentials whose user name matches the service's current user,
                // ignoring case, are preselected; null if none match.
                var credentials = CredentialsViewModel.AllCredentials.FirstOrDefault(item => item.UserName.EqualsIgnoreCase(ServerServiceViewModel.Current.UserName));
                credentials = AllCredentialsWindow.SelectCredentials(credentials);
                // A null result leaves the service untouched; otherwise the user name is set
                // before the restart, so the service comes back under the new account.
                if (credentials != null) {
                    Prompt.ShowWaitPointer();
                    ServerServiceViewModel.Current.SetUserName(credentials.UserName.AsString());
                    ServerService.Current.Restart();
                }
            }
            catch (Exception ex) {
                Prompt.Warning(ex);
            }
        }

        private void ServerService_PropertyChanged(ViewModelPropertyChangedEventArgs args) {
            // RequerySuggested makes WPF call the CanExecute handlers again, so Start and Stop
            // follow changes to IsBusy and IsRunning.
            Dispatcher.SafeInvoke(CommandManager.InvalidateRequerySuggested);
        }

        private void StartServerCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = false;
            // Before the control is loaded the command stays disabled without touching the
            // service.
            if (IsLoaded == false) {
                return;
            }
            try {
                // Start is enabled only when the service is idle and stopped; for example, IsBusy
                // false and IsRunning true gives false.
                e.CanExecute = (ServerService.Current.IsBusy == false && ServerService.Current.IsRunning == false);
            }
            catch (Exception ex) {
                // WPF queries CanExecute often, so a failure is only logged at debug level and the
                // command is disabled rather than showing a prompt.
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void StartServerCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            Prompt.ShowWaitPointer();
            try {
                ServerService.Current.Start();
            }
            catch (Exception ex) {
                Prompt.Warning(ex);
            }
        }

        private void StopServerCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = false;
            if (IsLoaded == false) {
                return;
            }
            try {
                // This is the mirror of Start: enabled only when the service is idle and running.
                e.CanExecute = (ServerService.Current.IsBusy == false && ServerService.Current.IsRunning == true);
            }
            catch (Exception ex) {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void StopServerCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                ServerService.Current.Stop();
            }
            catch (Exception ex) {
                Prompt.Warning(ex);
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Unsubscribing the old view model stops a replaced service from still invalidating
            // this control's commands.
            var oldService = e.OldValue as ServerServiceViewModel;
            if (oldService != null)
                oldService.PropertyChanged.Unsubscribe(ServerService_PropertyChanged);

            var newService = e.NewValue as ServerServiceViewModel;
            if (newService != null)
                newService.PropertyChanged.Subscribe(ServerService_PropertyChanged);
        }
    }
}

/*
 * Code-behind for a band that shows running target retrieval notifications. HasNotifications is
 * set true only when a 200 ms one-shot timer fires while the list is non-empty. It is cleared at
 * once when the list becomes empty, so retrievals that finish quickly never show the band.
 * Assigning Notifications moves the change subscription from the old list to the new one and
 * starts the timer. The Stop command cancels a notification's protocol task.
 */
#region Using Directives

using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Protocol;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Resources = QuabeNix.ZALVOTODeploy.DeployAppStrings;

#endregion

namespace QuabeNix.ZALVOTODeploy.Targets
{
    public partial class TargetNotificationBand
    {
        public TargetNotificationBand()
        {
            InitializeComponent();
            // One-shot: the timer fires a single tick per start.
            _delayedLoading.TickOnce = true;
            _delayedLoading.Interval = new TimeSpan(0, 0, 0, 0, 200);
            _delayedLoading.Tick.Published += (sender, args) =>
            {
                // The list is checked again at tick time, so if it emptied during the delay the
                // flag stays false.
                HasNotifications = Notifications.IsNotEmpty();
            };
        }

        #region Fields

        /// <summary>
        /// Changing this property re-subscribes to list changes in OnNotificationsChanged.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty NotificationsProperty = DependencyProperty.Register(nameof(Notifications), typeof(INotifyList<TargetRetrievalNotification>), typeof(TargetNotificationBand), new FrameworkPropertyMetadata(null, OnNotificationsChanged));
        /// <summary>
        /// Defaults to the localized "canceling, please wait" status text.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty CancelingTextProperty = DependencyProperty.Register(nameof(CancelingText), typeof(string), typeof(TargetNotificationBand), new FrameworkPropertyMetadata(DeployAppStrings.Status_Canceling_Please_Wait));
        /// <summary>
        /// The key is private, so only this class can set HasNotifications.
        /// </summary>
        [NotNull]
        private static readonly DependencyPropertyKey _hasNotificationsProperty = DependencyProperty.RegisterReadOnly(nameof(HasNotifications), typeof(bool), typeof(TargetNotificationBand), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Delays showing the band after notifications appear.
        /// </summary>
        [NotNull]
        private readonly SafeDispatcherTimer _delayedLoading = new SafeDispatcherTimer();

        #endregion

        #region Properties

        public string CancelingText
        {
            get => (string) GetValue(CancelingTextProperty);
            set => SetValue(CancelingTextProperty, value);
        }

        public bool HasNotifications
        {
            get => this.GetValue<bool>(HasNotificationsProperty);
            private set => SetValue(_hasNotificationsProperty, value);
        }

        /// <summary>
        /// Public read-only handle for bindings and lookups.
        /// </summary>
        public static DependencyProperty HasNotificationsProperty => _hasNotificationsProperty.DependencyProperty;

        public INotifyList<TargetRetrievalNotification> Notifications
        {
            get => (INotifyList<TargetRetrievalNotification>) GetValue(NotificationsProperty);
            set => SetValue(NotificationsProperty, value);
        }

        #endregion

        #region Methods

        private void NotificationsChanged(object sender, NotifyListChangedEventArgs<TargetRetrievalNotification> e)
        {
            // Adding to a non-empty list starts the delay instead of showing the band at once.
            if (Notifications.IsNotEmpty())
            {
                _delayedLoading.Start();
            }

            // Emptying the list stops any pending tick and hides the band at once.
            if (Notifications.IsEmpty())
            {
                _delayedLoading.Stop();
                this.HasNotifications = false;
            }
        }

        private static void OnNotificationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TargetNotificationBand band))
            {
                return;
            }

            // The timer starts on every assignment, even null, and the tick decides the flag. Only
            // a list of the concrete NotifyList type is subscribed or unsubscribed.
            band._delayedLoading.Start();
            (e.OldValue as NotifyList<TargetRetrievalNotification>)?.Changed.Unsubscribe(band.NotificationsChanged);
            (e.NewValue as NotifyList<TargetRetrievalNotification>)?.Changed.Subscribe(band.NotificationsChanged);
        }

        private void Stop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Stop is enabled only for a notification whose task has not already had cancellation
            // requested, so a second Stop on the same task is disabled.
            e.CanExecute = e.Parameter is TargetRetrievalNotification notification && !notification.Task.IsCancellationRequested;
        }

        /// <summary>
        /// Any parameter that is not a notification is ignored.
        /// </summary>
        private void Stop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            (e.Parameter as TargetRetrievalNotification)?.Task.Cancel();
        }

        #endregion
    }
}

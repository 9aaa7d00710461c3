/*
 * Code-behind for a deployment-history pager view that refreshes its view model when shown again
 * and, while visible, after deployments finish. The auto-refresh flag is a dependency property
 * read from and saved to settings, with a guard flag so the initial load neither writes back nor
 * refreshes. Finished-deployment notifications start a five-second timer whose tick calls
 * LiveUpdate, so a burst of finishes yields one update. The handler on the static
 * DeploymentFinished event follows visibility and is removed on Unloaded.
 */
using QuabeNix.Controls;
using System;
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    /// <summary>
    /// Interaction logic for DeploymentHistoryPager.xaml
    /// </summary>
    internal sealed partial class DeploymentHistoryPager
    {
        public DeploymentHistoryPager()
        {
            InitializeComponent();

            _refreshThrottle = new SafeDispatcherTimer
            {
                Interval = RefreshThrottle
            };

            _refreshThrottle.Tick.Subscribe(OnRefreshThrottleTick);

            // While this flag is set, OnAutoRefreshEnabledChanged neither rewrites the setting
            // just read nor refreshes during construction.
            _loadingSetting = true;
            using (var settings = this.Settings())
            {
                AutoRefreshEnabled = settings.ReadBoolean(AutoRefreshSettingName, true);
            }
            _loadingSetting = false;

            IsVisibleChanged += OnIsVisibleChanged;
            // A handler left on the static event would keep this control reachable and still
            // firing after it leaves the tree.
            Unloaded += delegate
            {
                Unsubscribe();
            };
        }

        private const string AutoRefreshSettingName = "AutoRefresh";
        private static readonly TimeSpan RefreshThrottle = TimeSpan.FromSeconds(5);

        private readonly SafeDispatcherTimer _refreshThrottle;
        private bool _subscribed;
        private bool _loadingSetting;
        private bool _shownOnce;

        public bool AutoRefreshEnabled
        {
            get => (bool)GetValue(AutoRefreshEnabledProperty);
            set => SetValue(AutoRefreshEnabledProperty, value);
        }

        public static readonly DependencyProperty AutoRefreshEnabledProperty =
            DependencyProperty.Register(nameof(AutoRefreshEnabled), typeof(bool), typeof(DeploymentHistoryPager),
                new FrameworkPropertyMetadata(true, OnAutoRefreshEnabledChanged));

        private static void OnAutoRefreshEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Returns early while the constructor is applying the stored value.
            if (!(d is DeploymentHistoryPager self) || self._loadingSetting)
            {
                return;
            }

            using (var settings = self.Settings())
            {
                settings.WriteBoolean(AutoRefreshSettingName, (bool)e.NewValue, true);
            }

            // Turning auto-refresh on refreshes at once, so rows finished while it was off appear.
            if ((bool)e.NewValue)
            {
                self.ViewModel?.Refresh();
            }
        }

        private DeploymentHistoryPagingViewModel ViewModel => DataContext as DeploymentHistoryPagingViewModel;

        private void ClearFiltersButton_Click(object sender, RoutedEventArgs e)
        {
            FilterBox.Clear();
            // Refreshes only when the reset callback exists and returns true; a null callback or
            // false leaves the data as it is.
            if (ViewModel?.RequestResetColumnFiltersAndSort?.Invoke() == true)
            {
                ViewModel.Refresh();
            }
        }

        private void FilterBox_FilterTextChanged(object sender, EventArgs e)
        {
            ViewModel?.FilterByPackageName(FilterBox.FilterText);
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool visible && visible)
            {
                // The first time the control becomes visible, no refresh is issued; only later
                // re-shows refresh.
                if (_shownOnce)
                {
                    ViewModel?.Refresh();
                }
                _shownOnce = true;

                Subscribe();
            }
            else
            {
                Unsubscribe();
            }
        }

        private void Subscribe()
        {
            // The guard stops repeated visibility changes from adding the handler twice.
            if (_subscribed)
            {
                return;
            }
            _subscribed = true;

            DeploymentViewModel.DeploymentFinished += OnDeploymentFinished;
        }

        private void Unsubscribe()
        {
            if (!_subscribed)
            {
                return;
            }
            _subscribed = false;

            DeploymentViewModel.DeploymentFinished -= OnDeploymentFinished;
            // Stopping the timer keeps a pending tick from updating a hidden or unloaded view.
            _refreshThrottle.Stop();
        }

        private void OnDeploymentFinished()
        {
            ViewModelThreads.InvokeOrBegin(() =>
            {
                if (!AutoRefreshEnabled)
                {
                    return;
                }

                // Burst protection: throttle the fetch to one refresh per window, and let the trailing
                // tick pick up rows that finish mid-window.
                if (!_refreshThrottle.IsEnabled)
                {
                    _refreshThrottle.Start();
                }
            });
        }

        private void OnRefreshThrottleTick(object sender, EventArgs e)
        {
            // Stopping first makes each window one-shot: finishes at 0s and 3s give one LiveUpdate
            // at 5s, and a finish at 6s starts a new window.
            _refreshThrottle.Stop();
            // Checked again because auto-refresh may have been turned off during the wait.
            if (!AutoRefreshEnabled)
            {
                return;
            }

            ViewModel?.LiveUpdate();
        }
    }
}

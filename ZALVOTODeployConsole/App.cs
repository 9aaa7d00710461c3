using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.ZALVOTODeploy.QA;
using QuabeNix.ZALVOTODeploy.StartupWizard;

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// The console: it opens the database, subscribes the pages to their view-models' events, starts the QA host and
    /// shows the main window.
    /// </summary>
    internal sealed class App : FrameworkApplication
    {
        /// <summary>
        /// Reads the deployments again every two seconds, to follow the service's progress.
        /// </summary>
        [NotNull]
        private readonly SafeDispatcherTimer _refreshDeployments = new SafeDispatcherTimer { Interval = TimeSpan.FromSeconds(2) };

        [NotNull]
        public static new App Current => (App)System.Windows.Application.Current;

        /// <summary>
        /// The main window, read on the UI thread (the QA host's commands ask for it from their own thread).
        /// </summary>
        [NotNull]
        public static new MainWindow MainWindow => ViewModelThreads.Invoke(() => (MainWindow)Current.GetMainWindow());

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            try
            {
                DatabaseSettings.Initialize(string.Empty);

                // The wizard may take over an older database (UpgradeSelectionWindow): that one is checked and shown.
                if (StartupWizardWindow.NeedsToRun)
                {
                    // the wizard closes before any other window opens: that must not end the console
                    ShutdownMode = ShutdownMode.OnExplicitShutdown;
                    StartupWizardWindow.ShowWindow();
                    ShutdownMode = ShutdownMode.OnLastWindowClose;
                }

                if (Assert.NotNull(DatabaseManager.Current).IsNotReady)
                {
                    Prompt.Warning("Database needs to be upgraded");
                    Shutdown(1);
                    return;
                }

                foreach (var method in typeof(App).Assembly.GetTypes()
                    .SelectMany(type => type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    .Where(method => method.IsDefined(typeof(ViewModelEventInitializerAttribute), false)))
                {
                    method.Invoke(null, null);
                }

                QuabeNix.Performance.PerformanceNavigationService.Current = new Performance.DeployPerformanceNavigationService();
                AppViewModel.Current.Load();
                Packages.Package.Saved.Subscribe(() => ViewModelThreads.Invoke(AppViewModel.Current.Load));
                _refreshDeployments.Tick.Subscribe((sender, args) => DeploymentViewModel.Refresh());
                _refreshDeployments.Tick.Subscribe((sender, args) => RetryQueuePackageViewModel.Refresh());
                _refreshDeployments.Tick.Subscribe((sender, args) => ScheduleViewModel.Refresh());
                _refreshDeployments.Start();
                QADeployConsoleApplication.Current.Start();

                base.MainWindow = new MainWindow();
                base.MainWindow.Show();
            }
            catch (Exception exception)
            {
                Prompt.Warning("Error starting the console", exception);
                Shutdown(-1);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            AppViewModel.Current.Unload();
            base.OnExit(e);
        }

        private Window GetMainWindow() => base.MainWindow;
    }
}

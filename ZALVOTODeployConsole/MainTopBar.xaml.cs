/*
 * Code-behind for a custom title bar that drags, minimizes, maximizes and restores App.MainWindow.
 * After each maximize or restore it calls UpdateMaximizeRestoreButtons, which shows exactly one of
 * the restore and maximize buttons and returns 1 for maximized or 0 otherwise. That result is
 * cached in _currentWindowState to choose the toggle's direction.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace QuabeNix.ZALVOTODeploy
{
    public partial class MainTopBar
    {
        /// <summary>
        /// Holds 1 when the main window was maximized at the last refresh, else 0; minimizing does
        /// not refresh it.
        /// </summary>
        private int _currentWindowState;

        public MainTopBar()
        {
            InitializeComponent();

            // App.MainWindow must already be assigned here, because the constructor reads its
            // state.
            _currentWindowState = UpdateMaximizeRestoreButtons();
        }

        private int UpdateMaximizeRestoreButtons()
        {
            if (App.MainWindow.WindowState == WindowState.Maximized)
            {
                RestoreWindowButton.Visibility = Visibility.Visible;
                MaximizeWindowButton.Visibility = Visibility.Collapsed;
                return 1;
            }

            RestoreWindowButton.Visibility = Visibility.Collapsed;
            MaximizeWindowButton.Visibility = Visibility.Visible;
            return 0;
        }

        private void Thumb_OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Adding each reported change to Left and Top makes the window follow the pointer; a
            // change of 10, -5 moves it 10 right and 5 up.
            App.MainWindow.Left += e.HorizontalChange;
            App.MainWindow.Top += e.VerticalChange;
        }

        private void MaximizeCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            App.MainWindow.WindowState = WindowState.Maximized;
            _currentWindowState = UpdateMaximizeRestoreButtons();
        }

        private void MinimizeCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // WPF throws if AllowsTransparency is changed once the window is shown, so the empty
            // catch lets minimizing go on either way.
            try
            {
                App.MainWindow.AllowsTransparency = false;
                App.MainWindow.WindowStyle = WindowStyle.SingleBorderWindow;
            }
            catch { }
            
            App.MainWindow.WindowState = WindowState.Minimized;
        }

        private void RestoreCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            App.MainWindow.WindowState = WindowState.Normal;
            _currentWindowState = UpdateMaximizeRestoreButtons();
        }

        private void MaximizeRestoreCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The toggle goes by the cached state rather than reading WindowState again: 0
            // maximizes the window, 1 restores it to normal.
            if (_currentWindowState == 0)
            {
                App.MainWindow.WindowState = WindowState.Maximized;
            }
            else
            {
                App.MainWindow.WindowState = WindowState.Normal;
            }

            _currentWindowState = UpdateMaximizeRestoreButtons();
        }

        private void Toolbar_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Refreshes again on load in case the main window's state changed between construction
            // and display.
            _currentWindowState = UpdateMaximizeRestoreButtons();
        }
    }
}

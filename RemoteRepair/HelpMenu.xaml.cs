using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using QuabeNix.Controls;

namespace QuabeNix.RemoteRepair
{
    /// <summary>
    /// Help menu user control.
    /// </summary>
    internal sealed partial class HelpMenu : MenuItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpMenu"/> class.
        /// </summary>
        public HelpMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A <see cref="RoutedEventHandler"/> which evaluates when the <see cref="MenuItem.Click"/> event occurs.
        /// </summary>
        /// <param name="sender">The control that has triggered this logic.</param>
        /// <param name="args">The event data.</param>
        // ReSharper disable InconsistentNaming
        private void ContentsMenuItem_Click(object sender, RoutedEventArgs args)
        // ReSharper restore InconsistentNaming
        {
            Application.Documentation.ShowContents();
        }

        /// <summary>
        /// A <see cref="RoutedEventHandler"/> which evaluates when the <see cref="MenuItem.Click"/> event occurs.
        /// </summary>
        /// <param name="sender">The control that has triggered this logic.</param>
        /// <param name="args">The event data.</param>
        // ReSharper disable InconsistentNaming
        private void MenuItem_About_Click(object sender, RoutedEventArgs args)
        // ReSharper restore InconsistentNaming
        {
            var window = new AboutWindow { Owner = Window.GetWindow(this) };
            window.ShowDialog();
        }

        /// <summary>
        /// A <see cref="RoutedEventHandler"/> which evaluates when the <see cref="MenuItem.Click"/> event occurs.
        /// </summary>
        /// <param name="sender">The control that has triggered this logic.</param>
        /// <param name="args">The event data.</param>
        // ReSharper disable InconsistentNaming
        private void MenuItem_Forums_Click(object sender, RoutedEventArgs args)
        // ReSharper restore InconsistentNaming
        {
            OpenUrl("http://forums.quabenix.example/");
        }

        /// <summary>
        /// A <see cref="RoutedEventHandler"/> which evaluates when the <see cref="MenuItem.Click"/> event occurs.
        /// </summary>
        /// <param name="sender">The control that has triggered this logic.</param>
        /// <param name="args">The event data.</param>
        // ReSharper disable InconsistentNaming
        private void MenuItem_GettingStarted_Click(object sender, RoutedEventArgs args)
        // ReSharper restore InconsistentNaming
        {
            OpenUrl("http://www.quabenix.example/video/");
        }

        /// <summary>
        /// A <see cref="RoutedEventHandler"/> which evaluates when the <see cref="MenuItem.Click"/> event occurs.
        /// </summary>
        /// <param name="sender">The control that has triggered this logic.</param>
        /// <param name="args">The event data.</param>
        // ReSharper disable InconsistentNaming
        private void MenuItem_ReportProblem_Click(object sender, RoutedEventArgs args)
        // ReSharper restore InconsistentNaming
        {
            OpenUrl("http://support.quabenix.example/");
        }

        /// <summary>
        /// A <see cref="RoutedEventHandler"/> which evaluates when the <see cref="MenuItem.Click"/> event occurs.
        /// </summary>
        /// <param name="sender">The control that has triggered this logic.</param>
        /// <param name="args">The event data.</param>
        // ReSharper disable InconsistentNaming
        private void MenuItem_Suggestion_Click(object sender, RoutedEventArgs args)
        // ReSharper restore InconsistentNaming
        {
            OpenUrl("http://www2.quabenix.example/suggestion/");
        }

        /// <summary>
        /// A <see cref="RoutedEventHandler"/> which evaluates when the <see cref="MenuItem.Click"/> event occurs.
        /// </summary>
        /// <param name="sender">The control that has triggered this logic.</param>
        /// <param name="args">The event data.</param>
        // ReSharper disable InconsistentNaming
        private void MenuItem_Website_Click(object sender, RoutedEventArgs args)
        // ReSharper restore InconsistentNaming
        {
            OpenUrl("http://www.quabenix.example/");
        }

        /// <summary>
        /// Opens a URL.
        /// </summary>
        /// <param name="url">The URL to open.</param>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        private static void OpenUrl([NotNull] string url)
        {
            try
            {
                // open top resource management website page
                Process.Start(url);
            }
            catch (Exception ex)
            {
                // notify user
                Prompt.Warning(ex.Message);
            }
        }
    }
}

/*
 * Code-behind for a WPF user control that exposes a package and its definition as bindable
 * dependency properties and sends three link clicks to preferences windows. Two of the click
 * handlers invoke the Action properties, which callers or bindings can also invoke directly. The
 * third handler opens the package library settings page itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using QuabeNix.Authentication;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Library;
using QuabeNix.ZALVOTODeploy.Preferences;
using QuabeNix.Preferences;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    public partial class PackageOptionsControl : UserControl
    {
        [NotNull]
        public static readonly DependencyProperty PackageProperty =
                      DependencyProperty.Register("Package", typeof(PackageViewModel), typeof(PackageOptionsControl),
                                                  new FrameworkPropertyMetadata(null));
        [NotNull]
        public static readonly DependencyProperty DefinitionProperty =
                      DependencyProperty.Register("Definition", typeof(PackageDefinitionViewModel), typeof(PackageOptionsControl),
                                                  new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Each read builds a new delegate, and invoking it opens the preferences window on the
        /// deployment settings page.
        /// </summary>
        public Action GotoTimeoutPreferences
        { get { return new Action(() => { PreferencesWindow.Open<DeploymentSettingsViewModel>(); }); } }
        public PackageDefinitionViewModel Definition
        {
            get { return (PackageDefinitionViewModel)GetValue(DefinitionProperty); }
            set { SetValue(DefinitionProperty, value); }
        }
        /// <summary>
        /// Wraps the static CredentialsPreferencesWindow.Open method group, so invoking the action
        /// opens that window.
        /// </summary>
        public Action GotoCredentialsPreferences
        { get { return new Action(CredentialsPreferencesWindow.Open); } }
        public PackageViewModel Package
        {
            get { return (PackageViewModel)GetValue(PackageProperty); }
            set { SetValue(PackageProperty, value); }
        }

        public PackageOptionsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the package library settings page directly and has no matching Action property.
        /// </summary>
        private void GotoSettings_Click(object sender, RoutedEventArgs e)
        {
            PreferencesWindow.Open<PackageLibrarySettingsViewModel>();
        }

        private void CredentialsLink_Click(object sender, RoutedEventArgs e)
        {
            GotoCredentialsPreferences();
        }

        private void TimeoutLink_Click(object sender, RoutedEventArgs e)
        {
            GotoTimeoutPreferences();
        }
    }
}

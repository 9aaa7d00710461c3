/*
 * Runs a modal startup wizard that shows one panel at a time from an ordered list: welcome, then a
 * license panel only when DatabaseUpgradeFree.CanUpgrade is false, then credentials. The Back and
 * Next commands move an index through that list, and Next first runs WizardNext on the current
 * panel. On the last panel, Save is sent to every panel in turn. The finished setting that
 * NeedsToRun reads is written only if no IWizardPanel reports itself unsaved.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuabeNix;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.ZALVOTODeploy.Commands;

namespace QuabeNix.ZALVOTODeploy.StartupWizard
{
    /// <summary>
    /// Interaction logic for StartupWizardWindow.xaml
    /// </summary>
    internal sealed partial class StartupWizardWindow : Window
    {
        /// <summary>
        /// This is the position in _panels of the panel on screen, kept within range because Back
        /// and Next are enabled only inside it.
        /// </summary>
        private int _panelIndex;
        private readonly List<UserControl> _panels = new List<UserControl>();

        public StartupWizardWindow()
        {
            InitializeComponent();

            _panels.Add(new WelcomePanel());
            if (!DatabaseUpgradeFree.CanUpgrade)
            {
                _panels.Add(new LicensePanel());
            }
            _panels.Add(new CredentialsPanel());

            // This shows the welcome panel, since _panelIndex starts at 0.
            ShowPanel();
        }

        public static bool NeedsToRun
        {
            get { return !DatabaseManager.ReadSetting("Startup Wizard Finished", "").AsBool(); }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SaveBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _panelIndex == _panels.Count - 1;
        }

        private void SaveBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A Save sent to a panel in the loop below bubbles back here with that panel as its
            // source if the panel leaves it unhandled, and returning keeps it from restarting the
            // loop.
            if (e.OriginalSource is UserControl)
            {
                return;
            }
            try
            {
                Prompt.ShowWaitPointer();
                foreach (var panel in _panels)
                {
                    ApplicationCommands.Save.Execute(null, panel);
                    var wizardPanel = panel as IWizardPanel;
                    // Returning leaves the finished setting unwritten, so NeedsToRun stays true.
                    // Panels that are not IWizardPanel are never checked.
                    if (wizardPanel != null && !wizardPanel.IsSaved)
                    {
                        // Abort saving
                        return;
                    }
                }

                DatabaseManager.WriteSetting("Startup Wizard Finished", true.ToString());
                ControlExtensions.Close(this, true);
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        private void ShowPanel()
        {
            ContentPanel.Children.Clear();
            ContentPanel.Children.Add(_panels[_panelIndex]);
        }

        public static bool ShowWindow()
        {
            var window = new StartupWizardWindow();
            return window.ShowDialog().AsBool();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
                Activate();
                // Switching Topmost on and off brings the window to the front without leaving it
                // pinned there.
                Topmost = true;
                Topmost = false;
        }

        private void WizardBackBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _panelIndex > 0;
        }

        private void WizardBackBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _panelIndex--;
            ShowPanel();
        }

        private void WizardNextBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This is the same bubbling guard as for Save, because WizardNext is queried on the
            // panel below.
            if (e.OriginalSource is UserControl)
            {
                return;
            }
            if (!IsLoaded)
                return;
            // With three panels, Next can be enabled at index 0 or 1, and at index 2 only Save is
            // available.
            e.CanExecute = _panelIndex < _panels.Count - 1 && ConsoleCommands.WizardNext.CanExecute(null, _panels[_panelIndex]);
        }

        private void WizardNextBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.OriginalSource is UserControl)
            {
                return;
            }
            try
            {
                ConsoleCommands.WizardNext.Execute(null, _panels[_panelIndex]);
                // The index moves only after WizardNext succeeds. If it throws, the same panel
                // stays shown and a warning appears.
                _panelIndex++;
                ShowPanel();
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }
    }
}

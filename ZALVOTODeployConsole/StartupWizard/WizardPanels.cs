using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuabeNix.License;

namespace QuabeNix.ZALVOTODeploy.StartupWizard
{
    /// <summary>
    /// A startup wizard panel that saves when the wizard finishes; false stops the finish.
    /// </summary>
    internal interface IWizardPanel
    {
        bool IsSaved { get; }
    }

    /// <summary>
    /// The wizard's commands as its panels bind them.
    /// </summary>
    internal static class WizardCommands
    {
        [NotNull]
        public static readonly RoutedUICommand Next = ConsoleCommands.WizardNext;
    }

    /// <summary>
    /// A startup wizard panel of text only, which the wizard can always go on from.
    /// </summary>
    internal abstract class WizardTextPanel : UserControl
    {
        protected WizardTextPanel([NotNull] string text, [CanBeNull] System.Action next = null)
        {
            Content = new TextBlock { Margin = new Thickness(12), MaxWidth = 400, TextWrapping = TextWrapping.Wrap, Text = text };
            CommandBindings.Add(new CommandBinding(WizardCommands.Next, delegate { next?.Invoke(); }, (sender, e) => e.CanExecute = true));
        }
    }

    internal sealed class WelcomePanel : WizardTextPanel
    {
        /// <summary>
        /// Next offers to take over the database that an older Free or Pro edition left (UpgradeSelectionWindow).
        /// </summary>
        public WelcomePanel() : base("Welcome to ZALVOTO Deploy. This wizard sets up the account that the background service runs as.",
            () => { if (DatabaseUpgradeFree.CanUpgrade) UpgradeSelectionWindow.ShowWindow(); })
        {
        }
    }

    internal sealed class LicensePanel : WizardTextPanel
    {
        public LicensePanel() : base("License: " + ProductLicense.Current.Mode)
        {
        }
    }
}

namespace QuabeNix.Preferences
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using QuabeNix.Controls;

    /// <summary>
    /// Names the settings view-model whose page in the preferences window this control is.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PreferencesPanelAttribute : Attribute
    {
        public PreferencesPanelAttribute([NotNull] Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        [NotNull]
        public Type ViewModelType { get; }
    }

    /// <summary>
    /// The program's preferences: every panel by its title in a list, beside the panel selected there.
    /// </summary>
    public sealed class PreferencesWindow : AAWindow
    {
        private PreferencesWindow()
        {
            Title = "Preferences";
            Width = 800;
            Height = 480;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var page = new ContentControl();
            Panels.SelectionChanged += (sender, e) =>
            {
                page.Content = Panels.SelectedValue;
                page.DataContext = Panels.SelectedValue == null ? null : CurrentOf(GetSettingsType(Panels.SelectedValue));
            };
            Panels.ItemsSource = typeof(FrameworkElement).GetProgramSubclasses()
                .Where(type => type.IsDefined(typeof(PreferencesPanelAttribute), false))
                .Select(type => (FrameworkElement)Activator.CreateInstance(type, true))
                .Select(panel => new KeyValuePair<string, FrameworkElement>(GetTitle(panel), panel))
                .OrderBy(item => item.Key)
                .ToList();
            DockPanel.SetDock(Panels, Dock.Left);
            Content = new DockPanel { Children = { Panels, page } };
        }

        /// <summary>
        /// The panels by their titles.
        /// </summary>
        [NotNull]
        private ListBox Panels { get; } = new ListBox { Width = 180, DisplayMemberPath = "Key", SelectedValuePath = "Value" };

        /// <summary>
        /// Opens the preferences at the page of the settings view-model, the control whose [PreferencesPanel] names it.
        /// </summary>
        public static void Open<TSettings>()
        {
            var window = new PreferencesWindow { Owner = System.Windows.Application.Current?.MainWindow };
            window.Panels.SelectedValue = window.Panels.Items.Cast<KeyValuePair<string, FrameworkElement>>().FirstOrDefault(item => GetSettingsType(item.Value) == typeof(TSettings)).Value;
            window.ShowDialog();
        }

        [NotNull]
        private static Type GetSettingsType([NotNull] object panel) => panel.GetType().GetCustomAttribute<PreferencesPanelAttribute>().ViewModelType;

        /// <summary>
        /// A panel's title: its Title, else its class name less "PreferencesControl", in words ("Target Filters").
        /// </summary>
        [NotNull]
        private static string GetTitle([NotNull] FrameworkElement panel)
        {
            return panel.GetType().GetProperty("Title")?.GetValue(panel) as string
                ?? Regex.Replace(panel.GetType().Name.Replace("PreferencesControl", string.Empty), "(?<=[a-z])(?=[A-Z])", " ");
        }

        /// <summary>
        /// The settings view-model that the panel edits: its static Current, else a new one.
        /// </summary>
        [CanBeNull]
        public static object CurrentOf([NotNull] Type settingsType)
        {
            var current = settingsType.GetProperty("Current", BindingFlags.Public | BindingFlags.Static);
            if (current != null)
            {
                return current.GetValue(null);
            }

            return settingsType.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(settingsType);
        }
    }
}

namespace QuabeNix.Preferences
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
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
    /// The program's preferences, shown one settings page at a time.
    /// </summary>
    public sealed class PreferencesWindow : AAWindow
    {
        private PreferencesWindow()
        {
            Title = "Preferences";
            Width = 640;
            Height = 480;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// Opens the preferences at the page of the settings view-model, the control whose [PreferencesPanel] names it.
        /// </summary>
        public static void Open<TSettings>()
        {
            var panel = typeof(FrameworkElement).GetProgramSubclasses()
                .FirstOrDefault(type => type.GetCustomAttributes<PreferencesPanelAttribute>().Any(attribute => attribute.ViewModelType == typeof(TSettings)));
            var window = new PreferencesWindow
                {
                    Owner = System.Windows.Application.Current?.MainWindow,
                    Content = panel == null ? null : Activator.CreateInstance(panel, true),
                    DataContext = CurrentOf(typeof(TSettings)),
                };
            window.ShowDialog();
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

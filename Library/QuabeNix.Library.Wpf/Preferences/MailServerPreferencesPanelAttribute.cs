namespace QuabeNix.Net
{
    using System;

    /// <summary>
    /// Names the settings view-model of a panel that belongs to the mail server's preferences.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MailServerPreferencesPanelAttribute : Attribute
    {
        public MailServerPreferencesPanelAttribute([NotNull] Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        [NotNull]
        public Type ViewModelType { get; }
    }
}

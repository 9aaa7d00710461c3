namespace QuabeNix.Net
{
    /// <summary>
    /// The mail server's settings, as the preferences window's panel for them shows them.
    /// </summary>
    public sealed class MailServerSettingsViewModel
    {
    }
}

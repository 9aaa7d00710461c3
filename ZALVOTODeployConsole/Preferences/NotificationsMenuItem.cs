namespace QuabeNix.ZALVOTODeploy.Preferences
{
    using QuabeNix.Resources.OptionsMenu;

    /// <summary>
    /// Options → Notifications: ConsoleCommands.OpenNotifications, which the main window binds to the notifications window.
    /// </summary>
    public sealed class NotificationsMenuItem : OptionMenuItem
    {
        public NotificationsMenuItem()
            : base(ConsoleCommands.OpenNotifications, DeployAppStrings.Notifications_Menu)
        {
        }

        public override OptionsGroupIds Group => OptionsGroupIds.General;

        public override int SortOrder => 1;
    }
}

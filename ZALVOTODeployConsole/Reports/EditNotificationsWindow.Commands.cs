namespace QuabeNix.ZALVOTODeploy.Reports
{
    using System.Windows.Input;
    using QuabeNix.Controls;
    using QuabeNix.ZALVOTODeploy.Net;

    /// <summary>
    /// The notifications window's add commands: the New menu's items (ConsoleCommands.AddItem with the report type),
    /// AddDeploymentNotification and AddScheduleNotification each add a notification of their kind.
    /// </summary>
    public partial class EditNotificationsWindow
    {
        static EditNotificationsWindow()
        {
            Register(ConsoleCommands.AddItem, parameter => parameter as string == DeployAppStrings.Menu_Schedule_Report ? DeployAppStrings.Menu_Schedule_Report : DeployAppStrings.Menu_Deployment_Report);
            Register(ConsoleCommands.AddDeploymentNotification, parameter => DeployAppStrings.Menu_Deployment_Report);
            Register(ConsoleCommands.AddScheduleNotification, parameter => DeployAppStrings.Menu_Schedule_Report);
        }

        private static void Register([NotNull] RoutedCommand command, [NotNull] System.Func<object, string> name)
        {
            CommandManager.RegisterClassCommandBinding(
                typeof(EditNotificationsWindow),
                new CommandBinding(
                    command,
                    (sender, e) =>
                    {
                        try
                        {
                            MailNotificationSettingsViewModel.Current.AddNotification(name(e.Parameter));
                        }
                        catch (System.Exception exception)
                        {
                            Prompt.Warning(exception);
                        }
                    },
                    (sender, e) =>
                    {
                        e.CanExecute = MailNotificationSettingsViewModel.Current.PermissionTracker.HasPermissionToModify;
                        e.Handled = true;
                    }));
        }
    }
}

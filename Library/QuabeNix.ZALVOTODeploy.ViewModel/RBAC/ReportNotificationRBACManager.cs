namespace QuabeNix.ZALVOTODeploy.RBAC
{
    using QuabeNix.Diagnostics;
    using QuabeNix.RBAC;

    /// <summary>
    /// The record of what the console's user does with notifications under role-based access control.
    /// </summary>
    public sealed class ReportNotificationRBACManager
    {
        /// <summary>
        /// Records an import of the notification, before it is saved.
        /// </summary>
        public static void QueueLogReportNotificationImported([CanBeNull] string name) => Log.Current.Info("Report notification imported: " + name);

        /// <summary>
        /// Records a paste of the notification, before it is saved.
        /// </summary>
        public static void QueueLogReportNotificationPasted([CanBeNull] string name) => Log.Current.Info("Report notification pasted: " + name);

        /// <summary>
        /// Records an edit of the notification.
        /// </summary>
        public void LogReportNotificationEdited() => Log.Current.Info("Report notification edited");
    }

    /// <summary>
    /// Whether the console's user may change reports and notifications.
    /// </summary>
    public sealed class ReportsPermissionTracker
    {
        public bool HasPermissionToModify => RBACManager.Current.HasPermissionToModify;
    }
}

namespace QuabeNix.RBAC
{
    using QuabeNix.Diagnostics;

    /// <summary>
    /// What the console's user may do with deployments under role-based access control, and the record of what
    /// they did. With no roles set up, as here, every user may do everything.
    /// </summary>
    public sealed class RBACManager
    {
        [NotNull]
        public static RBACManager Current { get; } = new RBACManager();

        public bool HasPermissionToModify => true;

        /// <summary>
        /// Whether the user's role blocks aborting that many deployments.
        /// </summary>
        public bool AbortDeploymentsBlocked(int count) => !HasPermissionToModify;

        public bool DeleteDeploymentsBlocked(int count) => !HasPermissionToModify;

        public bool SaveDeploymentsBlocked(int count) => !HasPermissionToModify;

        public void LogDeploymentAborted() => Log.Current.Info("Deployment aborted");

        public void LogDeploymentDeleted() => Log.Current.Info("Deployment deleted");

        public bool SaveTargetListBlocked(bool isNew) => !HasPermissionToModify;

        public void LogTargetListSaved(bool isNew) => Log.Current.Info(isNew ? "Target list created" : "Target list saved");

        public bool SaveScheduleBlocked(bool isNew) => !HasPermissionToModify;

        public void LogScheduleSaved(bool isNew) => Log.Current.Info(isNew ? "Schedule created" : "Schedule saved");
    }
}

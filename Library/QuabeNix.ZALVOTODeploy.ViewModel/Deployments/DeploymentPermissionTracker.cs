namespace QuabeNix.ZALVOTODeploy.Deployments
{
    using QuabeNix.RBAC;

    /// <summary>
    /// What the user may do in a window that makes or changes deployments and schedules.
    /// </summary>
    public sealed class DeploymentPermissionTracker
    {
        public bool HasPermissionToModify => RBACManager.Current.HasPermissionToModify;
    }
}

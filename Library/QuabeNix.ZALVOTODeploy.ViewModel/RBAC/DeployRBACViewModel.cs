namespace QuabeNix.ZALVOTODeploy.RBAC
{
    using QuabeNix.RBAC;

    /// <summary>
    /// The roles of the console's users and whether they may change packages, deployments, schedules and target lists.
    /// </summary>
    public sealed class DeployRBACViewModel : RBACViewModel
    {
    }
}

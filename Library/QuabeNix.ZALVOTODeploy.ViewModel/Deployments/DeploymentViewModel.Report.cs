namespace QuabeNix.ZALVOTODeploy.Deployments
{
    using QuabeNix.Authentication;

    // What the deployments report shows of a deployment besides its other members.
    public sealed partial class DeploymentViewModel
    {
        /// <summary>
        /// The user the deployment runs as: that of its credentials, else that of the default credentials.
        /// </summary>
        [NotNull]
        public string DeployUserName => CredentialsId?.UserName ?? CredentialsViewModel.Default.Current.UserName;

        /// <summary>
        /// The share of the computers that succeeded, from 0 to 1; none while the deployment has no computers.
        /// </summary>
        public double? SuccessRate => ComputerCounts.Count == 0 ? (double?)null : (double)ComputerCounts.Successful / ComputerCounts.Count;
    }
}

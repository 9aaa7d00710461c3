namespace QuabeNix.ZALVOTODeploy.Deployments
{
    /// <summary>
    /// A deployment's status and its computers, in a window of its own.
    /// </summary>
    internal sealed partial class DeploymentStatusWindow
    {
        private DeploymentStatusWindow([NotNull] DeploymentViewModel deployment)
        {
            InitializeComponent();
            DataContext = deployment;
            Title = deployment.PackageName + " - " + deployment.Id;
        }

        public static void Open([CanBeNull] DeploymentViewModel deployment)
        {
            if (deployment != null)
            {
                new DeploymentStatusWindow(deployment) { Owner = App.MainWindow }.Show();
            }
        }
    }
}

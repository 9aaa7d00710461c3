namespace QuabeNix.ZALVOTODeploy.Deployments
{
    /// <summary>
    /// The steps that a computer of a deployment ran, with their results and output.
    /// </summary>
    internal sealed partial class DeploymentComputerStepsWindow
    {
        private DeploymentComputerStepsWindow([NotNull] DeploymentComputerViewModel computer)
        {
            InitializeComponent();
            DataContext = computer;
            Title = computer.Name + " - " + computer.Deployment.PackageName;
        }

        public static void Open([NotNull] DeploymentComputerViewModel computer)
        {
            new DeploymentComputerStepsWindow(computer) { Owner = App.MainWindow }.Show();
        }
    }
}

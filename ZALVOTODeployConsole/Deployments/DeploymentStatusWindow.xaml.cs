using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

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

        [NotNull]
        private DeploymentViewModel Deployment => (DeploymentViewModel)DataContext;

        private void Redeploy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (e.Parameter as IEnumerable<DeploymentComputerViewModel>)?.Any() == true && Deployment.ActualPackage?.CanDeploy == true;
        }

        /// <summary>
        /// Opens the deployment window on a new deployment of the package to the computers chosen in the list.
        /// </summary>
        private void Redeploy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeploymentWindow.Open(new DeploymentViewModel(Deployment, (IEnumerable<DeploymentComputerViewModel>)e.Parameter), true, false);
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

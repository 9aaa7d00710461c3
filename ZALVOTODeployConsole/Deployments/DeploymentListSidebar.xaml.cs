/*
 * Code-behind for the deployment list sidebar; it only loads its XAML.
 */
namespace QuabeNix.ZALVOTODeploy.Deployments
{
    public partial class DeploymentListSidebar
    {
        public DeploymentListSidebar()
        {
            InitializeComponent();
        }
    }
}

/*
 * Side panel for a single deployment. When the data context becomes a DeploymentViewModel, it
 * builds a computer collection for it into the read-only Computers property, and every change of
 * that property is re-raised as the ComputersChanged event.
 */
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
    /// <summary>
    /// Interaction logic for DeploymentListSidebarSingleSelection.xaml
    /// </summary>
    public partial class DeploymentListSidebarSingleSelection
    {
        /// <summary>
        /// The key stays private, so only this class can set Computers.
        /// </summary>
        [NotNull]
        private static readonly DependencyPropertyKey _computersProperty
            = DependencyProperty.RegisterReadOnly(nameof(Computers),
                               typeof(DeploymentComputerViewModelCollection),
                               typeof(DeploymentListSidebarSingleSelection),
                               new FrameworkPropertyMetadata(OnComputersChanged));

        public DeploymentListSidebarSingleSelection()
        {
            InitializeComponent();
        }

        public DeploymentComputerViewModelCollection Computers
        {
            get
            {
                return (DeploymentComputerViewModelCollection)GetValue(ComputersProperty);
            }
            private set
            {
                SetValue(_computersProperty, value);
            }
        }

        public static DependencyProperty ComputersProperty
        {
            get
            {
                return _computersProperty.DependencyProperty;
            }
        }

        public event DependencyPropertyChangedEventHandler ComputersChanged;
        private static void OnComputersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DeploymentListSidebarSingleSelection)d).ComputersChanged?.Invoke(d, e);
        }

        /// <summary>
        /// Clears Computers before rebuilding, so any non-deployment context leaves it null.
        /// Replacing one deployment with another raises ComputersChanged twice: first old to null,
        /// then null to new.
        /// </summary>
        private void This_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Computers = null;
            if(e.NewValue is DeploymentViewModel deployment)
            {
                Computers = new DeploymentComputerViewModelCollection(deployment, false, null);
            }
        }
    }
}

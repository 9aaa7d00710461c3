/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
	public partial class ComputerDetailsSidebar : UserControl
	{
        /// <inheritdoc/>
        public ComputerDetailsSidebar()
		{
			InitializeComponent();
		}
	}
}

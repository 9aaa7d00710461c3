/*
 * Code-behind whose constructor loads the logoff step editor's markup-defined content.
 */
using System.Windows.Controls;

namespace QuabeNix.ZALVOTODeploy.Packages.Steps
{
    public partial class LogoffStepEditor
    {
        public LogoffStepEditor()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind whose constructor loads the message step editor's markup-defined content.
 */
using System.Windows.Controls;

namespace QuabeNix.ZALVOTODeploy
{
    sealed partial class MessageStepEditor
    {
        public MessageStepEditor()
        {
            InitializeComponent();
        }
    }
}

namespace QuabeNix.ZALVOTODeploy.Packages
{
    /// <summary>
    /// Edits an install step: its title, the installer and its parameters.
    /// </summary>
    internal sealed partial class InstallStepEditor
    {
        public InstallStepEditor()
        {
            InitializeComponent();
        }
    }
}

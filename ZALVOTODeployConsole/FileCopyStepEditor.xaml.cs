namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// Edits a file copy step: the files and the target's folder they are copied to.
    /// </summary>
    internal sealed partial class FileCopyStepEditor
    {
        public FileCopyStepEditor()
        {
            InitializeComponent();
        }
    }
}

/*
 * Drop arguments with a settable CanDrop flag that a handler uses to accept or refuse the drop.
 */
namespace QuabeNix.ZALVOTODeploy.Packages
{
    public class PackageEditorTreeCanDropEventArgs : PackageEditorTreeDropEventArgs
    {
        public PackageEditorTreeCanDropEventArgs(PackageEditorTreeNodeBase node, System.Windows.IDataObject data) : base(node, data)
        {
        }

        public bool CanDrop { get; set; }
    }
}

/*
 * Adds the target tree node, which may be null, to the drag data; both are fixed at construction.
 */
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    public class PackageEditorTreeDropEventArgs : PackageEditorTreeDragEventArgs
    {
        public PackageEditorTreeDropEventArgs(PackageEditorTreeNodeBase node, IDataObject data) : base(data)
        {
            this.Node = node;
        }

        [CanBeNull]
        public PackageEditorTreeNodeBase Node { get; }
    }
}

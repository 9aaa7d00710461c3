/*
 * Base event data for tree drags, carrying the dragged IDataObject, which is fixed at
 * construction.
 */
using System;
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    public class PackageEditorTreeDragEventArgs : EventArgs
    {
        public PackageEditorTreeDragEventArgs(IDataObject data)
        {
            this.Data = data;
        }

        public IDataObject Data { get; }
    }
}

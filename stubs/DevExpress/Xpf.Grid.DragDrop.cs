// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Grid.DragDrop, the grid's legacy drag-and-drop managers.

using System;
using System.Collections;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Xpf.Grid.DragDrop
{
    public enum DropTargetType
    {
        DataArea,
        InsertRowsBefore,
        InsertRowsAfter,
        InsertRowsIntoNode,
        InsertRowsIntoGroup
    }

    public class DragDropViewInfo
    {
        public DropTargetType DropTargetType { get; set; }

        public IList DraggingRows { get; set; } = new ArrayList();
    }

    public abstract class DragDropManagerBase : Behavior
    {
        public DragDropViewInfo ViewInfo { get; } = new DragDropViewInfo();

        public IList DraggingRows => ViewInfo.DraggingRows;

        public object GetObject(object row)
        {
            return row is TreeListNode node ? node.Content : row;
        }
    }

    public class TreeListDragDropManager : DragDropManagerBase
    {
        public event EventHandler<TreeListDragOverEventArgs> DragOver;

        public event EventHandler<TreeListDropEventArgs> Drop;

        public event EventHandler<TreeListStartDragEventArgs> StartDrag;
    }

    public class GridDragDropManager : DragDropManagerBase
    {
        public static readonly DependencyProperty DragDropManagerProperty =
            DependencyProperty.RegisterAttached("DragDropManager", typeof(GridDragDropManager), typeof(GridDragDropManager));

        public event EventHandler<GridDropEventArgs> Drop;

        public static GridDragDropManager GetDragDropManager(DependencyObject target)
        {
            return (GridDragDropManager)target.GetValue(DragDropManagerProperty);
        }

        public static void SetDragDropManager(DependencyObject target, GridDragDropManager value)
        {
            target.SetValue(DragDropManagerProperty, value);
        }
    }

    public class TreeListDragOverEventArgs : EventArgs
    {
        public DragDropManagerBase Manager { get; set; }

        public DragDropManagerBase SourceManager { get; set; }

        public TreeListViewHitInfo HitInfo { get; set; }

        public bool AllowDrop { get; set; }

        public bool Handled { get; set; }
    }

    public class TreeListDropEventArgs : EventArgs
    {
        public DragDropManagerBase Manager { get; set; }

        public DragDropManagerBase SourceManager { get; set; }

        public TreeListNode TargetNode { get; set; }

        public DropTargetType DropTargetType { get; set; }

        public bool Handled { get; set; }
    }

    public class TreeListStartDragEventArgs : EventArgs
    {
        public bool CanDrag { get; set; }
    }

    public class GridDropEventArgs : EventArgs
    {
        public DropTargetType DropTargetType { get; set; }

        public int TargetRowHandle { get; set; }

        public bool Handled { get; set; }
    }
}

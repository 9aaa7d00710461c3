// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Grid.DragDrop, the grid's legacy drag-and-drop managers. A manager drags the selected
// rows of the grid it is attached to with WPF's drag and drop, and raises its events as it goes.

using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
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

    // A row handle is the row's place among the rows shown, int.MinValue where there is no row.
    public abstract class DragDropManagerBase : Behavior
    {
        private Point? _dragStart;

        public DragDropViewInfo ViewInfo { get; } = new DragDropViewInfo();

        public IList DraggingRows => ViewInfo.DraggingRows;

        public object GetObject(object row)
        {
            return row is TreeListNode node ? node.Content : row;
        }

        protected DataControlBase Grid => (DataControlBase)AssociatedObject;

        protected override void OnAttached()
        {
            Grid.AllowDrop = true;
            Grid.PreviewMouseLeftButtonDown += (sender, e) => _dragStart = GetRow(e.OriginalSource) != null ? e.GetPosition(Grid) : (Point?)null;
            Grid.PreviewMouseMove += (sender, e) => DragRows(e);
            Grid.DragOver += (sender, e) => OnDragEvent(e, false);
            Grid.Drop += (sender, e) => OnDragEvent(e, true);
        }

        protected virtual bool CanStartDrag()
        {
            return true;
        }

        protected virtual IList GetDraggingRows()
        {
            return Grid.SelectedItems.Cast<object>().ToList();
        }

        protected virtual bool OnDragOver(DragDropManagerBase sourceManager, int rowHandle)
        {
            return sourceManager == this;
        }

        protected abstract void OnDrop(DragDropManagerBase sourceManager, int rowHandle);

        private DataGridRow GetRow(object source)
        {
            return ItemsControl.ContainerFromElement(Grid, source as DependencyObject) as DataGridRow;
        }

        private void DragRows(MouseEventArgs e)
        {
            var offset = e.GetPosition(Grid) - (_dragStart ?? default(Point));
            if (_dragStart == null || e.LeftButton != MouseButtonState.Pressed ||
                Math.Abs(offset.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(offset.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            _dragStart = null;
            if (Grid.SelectedItems.Count > 0 && CanStartDrag())
            {
                ViewInfo.DraggingRows = GetDraggingRows();
                System.Windows.DragDrop.DoDragDrop(Grid, new DataObject(typeof(DragDropManagerBase).FullName, this), DragDropEffects.Move);
            }
        }

        // Over a row's upper part the rows go before it, over its lower part after it; a tree's row takes them into
        // its node when they are over its middle.
        private void OnDragEvent(DragEventArgs e, bool drop)
        {
            var sourceManager = e.Data.GetData(typeof(DragDropManagerBase).FullName) as DragDropManagerBase;
            var row = GetRow(e.OriginalSource);
            var position = row == null ? 0 : e.GetPosition(row).Y / Math.Max(row.ActualHeight, 1);
            ViewInfo.DropTargetType = row == null ? DropTargetType.DataArea
                : Grid is TreeListControl && position > 0.25 && position < 0.75 ? DropTargetType.InsertRowsIntoNode
                : position < 0.5 ? DropTargetType.InsertRowsBefore : DropTargetType.InsertRowsAfter;
            var rowHandle = row?.GetIndex() ?? int.MinValue;
            e.Effects = sourceManager != null && OnDragOver(sourceManager, rowHandle) ? DragDropEffects.Move : DragDropEffects.None;
            if (drop && e.Effects != DragDropEffects.None)
            {
                OnDrop(sourceManager, rowHandle);
            }

            e.Handled = true;
        }
    }

    public class TreeListDragDropManager : DragDropManagerBase
    {
        public event EventHandler<TreeListDragOverEventArgs> DragOver;

        public event EventHandler<TreeListDropEventArgs> Drop;

        public event EventHandler<TreeListStartDragEventArgs> StartDrag;

        private TreeListView View => (TreeListView)Grid.View;

        protected override bool CanStartDrag()
        {
            var args = new TreeListStartDragEventArgs { CanDrag = true };
            StartDrag?.Invoke(this, args);
            return args.CanDrag;
        }

        protected override IList GetDraggingRows()
        {
            return View.GetSelectedNodes();
        }

        protected override bool OnDragOver(DragDropManagerBase sourceManager, int rowHandle)
        {
            var args = new TreeListDragOverEventArgs { Manager = this, SourceManager = sourceManager, HitInfo = new TreeListViewHitInfo { RowHandle = rowHandle }, AllowDrop = sourceManager == this };
            DragOver?.Invoke(this, args);
            return args.AllowDrop;
        }

        protected override void OnDrop(DragDropManagerBase sourceManager, int rowHandle)
        {
            Drop?.Invoke(this, new TreeListDropEventArgs { Manager = this, SourceManager = sourceManager, TargetNode = View.GetNodeByRowHandle(rowHandle), DropTargetType = ViewInfo.DropTargetType });
        }
    }

    public class GridDragDropManager : DragDropManagerBase
    {
        public static readonly DependencyProperty DragDropManagerProperty =
            DependencyProperty.RegisterAttached("DragDropManager", typeof(GridDragDropManager), typeof(GridDragDropManager), new PropertyMetadata(null, (d, e) => ((Behavior)e.NewValue)?.Attach(d)));

        public event EventHandler<GridDropEventArgs> Drop;

        protected override void OnDrop(DragDropManagerBase sourceManager, int rowHandle)
        {
            Drop?.Invoke(this, new GridDropEventArgs { DropTargetType = ViewInfo.DropTargetType, TargetRowHandle = rowHandle });
        }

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

// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Bars, DevExpress.Xpf.RichEdit and DevExpress.Xpf.RichEdit.Menu: bar
// and menu items are WPF menu items, the popup menu a WPF popup.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Bars
{
    public class BarSubItemLink : FrameworkContentElement
    {
        public string BarItemName { get; set; }
    }

    public class BarSubItemLinkControl : MenuItem
    {
    }

    public class BarItemLinkControlCreator
    {
        private readonly Dictionary<Type, Func<object, object>> _creators = new Dictionary<Type, Func<object, object>>();

        public static BarItemLinkControlCreator Default { get; } = new BarItemLinkControlCreator();

        public void RegisterObject(Type linkType, Type controlType, Func<object, object> create)
        {
            _creators[linkType] = create;
        }
    }

    public class PopupMenu : Popup
    {
        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
    }
}

namespace DevExpress.Xpf.RichEdit
{
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenu Menu { get; set; }
    }

    public class RichEditUICommand : RoutedUICommand
    {
        private RichEditUICommand(string commandId)
            : base(commandId, commandId, typeof(RichEditUICommand))
        {
            CommandId = commandId;
        }

        public static RichEditUICommand EditCut { get; } = new RichEditUICommand("EditCut");

        public static RichEditUICommand EditCopy { get; } = new RichEditUICommand("EditCopy");

        public static RichEditUICommand EditPaste { get; } = new RichEditUICommand("EditPaste");

        public string CommandId { get; }
    }
}

namespace DevExpress.Xpf.RichEdit.Menu
{
    public class RichEditMenuItem : MenuItem
    {
        public object Content
        {
            get { return Header; }
            set { Header = value; }
        }

        public ImageSource Glyph { get; set; }
    }
}

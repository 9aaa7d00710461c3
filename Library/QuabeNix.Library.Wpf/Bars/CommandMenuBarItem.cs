namespace QuabeNix.Bars
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// A toolbar or menu item that runs a command. Its header shows its caption unless a subclass sets another
    /// header; the bindings of such a header read the item itself.
    /// </summary>
    public class CommandMenuBarItem : MenuItem
    {
        [NotNull]
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(string), typeof(CommandMenuBarItem), new FrameworkPropertyMetadata(null));

        public CommandMenuBarItem([NotNull] ICommand command, [NotNull] string caption, [NotNull] ImageSource icon)
            : this(command, caption)
        {
            Icon = new Image { Source = icon, Width = 16, Height = 16 };
        }

        public CommandMenuBarItem([NotNull] ICommand command, [NotNull] string caption)
            : this(caption)
        {
            Command = command;
        }

        /// <summary>
        /// An item whose command is set where it is placed.
        /// </summary>
        public CommandMenuBarItem([NotNull] string caption)
        {
            Caption = caption;
            SetBinding(HeaderProperty, new Binding(CaptionProperty.Name) { Source = this });
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// The caption, as the toolbar's items name it.
        /// </summary>
        public string Text
        {
            get => Caption;
            set => Caption = value;
        }

        protected override void OnHeaderChanged(object oldHeader, object newHeader)
        {
            base.OnHeaderChanged(oldHeader, newHeader);
            if (newHeader is FrameworkElement header && header.ReadLocalValue(DataContextProperty) == DependencyProperty.UnsetValue)
            {
                header.DataContext = this;
            }
        }
    }

    /// <summary>
    /// A menu or toolbar item with a check mark that runs a command.
    /// </summary>
    public class CommandCheckMenuBarItem : CommandMenuBarItem
    {
        public CommandCheckMenuBarItem([NotNull] ICommand command, [NotNull] string caption)
            : base(command, caption)
        {
            IsCheckable = true;
        }
    }

    /// <summary>
    /// A menu of the menu bar or a context menu, under a text.
    /// </summary>
    public class MenuBarMenu : MenuItem
    {
        [CanBeNull]
        public string Text
        {
            get => Header as string;
            set => Header = value;
        }
    }
}

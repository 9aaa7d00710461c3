namespace QuabeNix.Resources.OptionsMenu
{
    using System.Windows.Input;
    using System.Windows.Media;
    using QuabeNix.Bars;

    /// <summary>
    /// The groups of the main window's Options menu, in their order.
    /// </summary>
    public enum OptionsGroupIds
    {
        General,
        Administration,
    }

    /// <summary>
    /// An item of the main window's Options menu; the menu holds one of each subclass, by group and sort order.
    /// </summary>
    public abstract class OptionMenuItem : CommandMenuBarItem
    {
        protected OptionMenuItem([NotNull] ICommand command, [NotNull] string caption, [NotNull] ImageSource icon)
            : base(command, caption, icon)
        {
        }

        protected OptionMenuItem([NotNull] ICommand command, [NotNull] string caption)
            : base(command, caption)
        {
        }

        public abstract OptionsGroupIds Group { get; }

        public abstract int SortOrder { get; }
    }
}

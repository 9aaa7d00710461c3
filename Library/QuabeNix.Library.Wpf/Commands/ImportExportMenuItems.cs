namespace QuabeNix.Commands
{
    using QuabeNix.Bars;

    /// <summary>
    /// The menu item that runs GeneralCommands.Import.
    /// </summary>
    public class ImportMenuItem : CommandMenuBarItem
    {
        public ImportMenuItem()
            : base(GeneralCommands.Import, "_Import...")
        {
        }
    }

    /// <summary>
    /// The menu item that runs GeneralCommands.Export.
    /// </summary>
    public class ExportMenuItem : CommandMenuBarItem
    {
        public ExportMenuItem()
            : base(GeneralCommands.Export, "_Export...")
        {
        }
    }
}

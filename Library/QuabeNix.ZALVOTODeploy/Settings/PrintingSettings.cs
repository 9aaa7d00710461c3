namespace QuabeNix.ZALVOTODeploy
{
    using QuabeNix.Data;

    /// <summary>
    /// How the console's reports are printed and exported.
    /// </summary>
    public sealed class PrintingSettings
    {
        private static readonly PrintingSettings _current = new PrintingSettings();
        private readonly DatabaseSetting<bool> _isInColor = new DatabaseSetting<bool>("Printing.IsInColor", true);

        [NotNull]
        public static PrintingSettings Current
        {
            get { return _current; }
        }

        public bool IsInColor
        {
            get { return _isInColor.Value; }
            set { _isInColor.Value = value; }
        }
    }
}

namespace QuabeNix.ZALVOTODeploy.Help
{
    using QuabeNix.Help;

    /// <summary>
    /// The pages of ZALVOTO Deploy's help.
    /// </summary>
    public static partial class HelpTopics
    {
        [NotNull]
        public static HelpTopic Package_Properties_CopyMode { get; } = new HelpTopic("Package_Properties_CopyMode.htm");

        [NotNull]
        public static HelpTopic Package_Properties_Scanning { get; } = new HelpTopic("Package_Properties_Scanning.htm");
    }
}

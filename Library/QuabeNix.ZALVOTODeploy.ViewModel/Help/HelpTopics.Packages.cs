namespace QuabeNix.ZALVOTODeploy.Help
{
    using QuabeNix.Help;

    public static partial class HelpTopics
    {
        [NotNull]
        public static HelpTopic Deploy_Once_SelectPackageWindow { get; } = new HelpTopic("Deploy_Once_SelectPackageWindow.htm");

        [NotNull]
        public static HelpTopic Package_Properties { get; } = new HelpTopic("Package_Properties.htm");

        [NotNull]
        public static HelpTopic Package_Properties_PropDetails { get; } = new HelpTopic("Package_Properties_PropDetails.htm");

        [NotNull]
        public static HelpTopic Package_Properties_CollectionCondition { get; } = new HelpTopic("Package_Properties_CollectionCondition.htm");

        [NotNull]
        public static HelpTopic Package_Properties_File { get; } = new HelpTopic("Package_Properties_File.htm");

        [NotNull]
        public static HelpTopic Package_Properties_Registry { get; } = new HelpTopic("Package_Properties_Registry.htm");

        [NotNull]
        public static HelpTopic Package_Step_Properties { get; } = new HelpTopic("Package_Step_Properties.htm");
    }
}

namespace QuabeNix.ZALVOTODeploy.Help
{
    using QuabeNix.Help;

    public static partial class HelpTopics
    {
        [NotNull]
        public static HelpTopic Deploy_Once_SelectPackageWindow { get; } = new HelpTopic("Deploy_Once_SelectPackageWindow.htm");
    }
}

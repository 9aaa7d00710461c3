namespace QuabeNix.ZALVOTODeploy.Help
{
    using QuabeNix.Help;

    public static partial class HelpTopics
    {
        [NotNull]
        public static HelpTopic Schedule { get; } = new HelpTopic("Schedule.htm");

        [NotNull]
        public static HelpTopic Schedule_Part2Settings { get; } = new HelpTopic("Schedule_Part2Settings.htm");

        [NotNull]
        public static HelpTopic Schedule_Part3Targets { get; } = new HelpTopic("Schedule_Part3Targets.htm");

        [NotNull]
        public static HelpTopic Schedule_Part4DeploySettings { get; } = new HelpTopic("Schedule_Part4DeploySettings.htm");

        [NotNull]
        public static HelpTopic Schedule_Part5Complete { get; } = new HelpTopic("Schedule_Part5Complete.htm");
    }
}

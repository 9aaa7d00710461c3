namespace QuabeNix.ZALVOTODeploy.Help
{
    using QuabeNix.Help;

    public static partial class HelpTopics
    {
        [NotNull]
        public static HelpTopic Target { get; } = new HelpTopic("Target.htm");

        [NotNull]
        public static HelpTopic Manage_Target_Lists { get; } = new HelpTopic("Manage_Target_Lists.htm");

        [NotNull]
        public static HelpTopic Selecting_Targets_LinkTarget { get; } = new HelpTopic("Selecting_Targets_LinkTarget.htm");

        [NotNull]
        public static HelpTopic Selecting_Targets_ChooseTarget { get; } = new HelpTopic("Selecting_Targets_ChooseTarget.htm");
    }
}

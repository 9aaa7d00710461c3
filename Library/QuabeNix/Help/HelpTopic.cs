namespace QuabeNix.Help
{
    /// <summary>
    /// A page of the product's help, such as Repair_Create_Service.htm.
    /// </summary>
    public sealed class HelpTopic
    {
        public HelpTopic([NotNull] string page)
        {
            Page = page;
        }

        [NotNull]
        public string Page { get; }

        public override string ToString() => Page;
    }

    /// <summary>
    /// The help topics that every product of the framework has.
    /// </summary>
    public static class SharedHelpTopics
    {
        [NotNull]
        public static HelpTopic Licensing { get; } = new HelpTopic("Licensing.htm");
    }
}

namespace QuabeNix.Application
{
    using System.Diagnostics;

    /// <summary>
    /// The product's help: its pages on the web documentation site, opened in the browser.
    /// </summary>
    public static class Documentation
    {
        private const string HelpUrl = "http://www.quabenix.example/help/";

        private const string RedirectUrl = "http://www.quabenix.example/redirect/";

        public static void ShowContents()
        {
            Process.Start(HelpUrl);
        }

        /// <summary>
        /// Opens a help topic, a page of the site such as Repair_Create_Service.htm.
        /// </summary>
        public static void ShowTopic([NotNull] string topic)
        {
            Process.Start(HelpUrl + topic);
        }

        /// <summary>
        /// Opens a help topic at one of its sections.
        /// </summary>
        public static void ShowTopic([NotNull] string topic, [NotNull] string section)
        {
            Process.Start(HelpUrl + topic + ".htm#" + section);
        }

        /// <summary>
        /// Opens a help topic of the product.
        /// </summary>
        public static void ShowTopic([NotNull] Help.HelpTopic topic)
        {
            ShowTopic(topic.Page);
        }

        /// <summary>
        /// Opens a page that the site redirects the name to, such as a sibling product's download page.
        /// </summary>
        public static void OpenRedirect([NotNull] string name, [CanBeNull] string query = null)
        {
            Process.Start(RedirectUrl + name + (query.IsEmpty() ? string.Empty : "?" + query));
        }
    }
}

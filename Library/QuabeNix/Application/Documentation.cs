namespace QuabeNix.Application
{
    using System.Diagnostics;
    using System.Windows;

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

        /// <summary>
        /// The help topic of the element: the HelpTopic that it, or the nearest element holding it, provides.
        /// </summary>
        [CanBeNull]
        public static Help.HelpTopic GetHelpTopic([NotNull] UIElement element)
        {
            for (DependencyObject item = element; item != null; item = LogicalTreeHelper.GetParent(item) ?? (item as FrameworkElement)?.TemplatedParent)
            {
                if (item.GetType().GetProperty("HelpTopic")?.GetValue(item) is Help.HelpTopic topic)
                {
                    return topic;
                }
            }

            return null;
        }

        /// <summary>
        /// The help topic that a window or control opens.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty HelpTopicProperty = DependencyProperty.RegisterAttached("HelpTopic", typeof(Help.HelpTopic), typeof(Documentation));

        public static void SetHelpTopic([NotNull] DependencyObject element, [CanBeNull] Help.HelpTopic topic)
        {
            element.SetValue(HelpTopicProperty, topic);
        }

        /// <summary>
        /// Opens a web page in the browser, as a link of a package's details gives it.
        /// </summary>
        public static void OpenUrl([NotNull] string url)
        {
            Process.Start(url);
        }
    }
}

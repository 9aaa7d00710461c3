namespace QuabeNix.QA
{
    using System.Windows;
    using System.Windows.Automation.Peers;

    public static class AutomationExtensions
    {
        /// <summary>
        /// Has UI automation, which QA drives the windows through, read the element's children again.
        /// </summary>
        public static void ResetAutomationPeer([NotNull] this UIElement element)
        {
            UIElementAutomationPeer.FromElement(element)?.ResetChildrenCache();
        }

        /// <summary>
        /// Resets the element's automation peer once the UI thread has laid out what changed.
        /// </summary>
        public static void BeginResetAutomationPeer([NotNull] this UIElement element)
        {
            element.Dispatcher.BeginInvoke(new System.Action(element.ResetAutomationPeer));
        }
    }
}

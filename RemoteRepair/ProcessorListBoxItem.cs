using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using QuabeNix.RemoteRepair.Engine;

namespace QuabeNix.RemoteRepair
{
    /// <summary>
    /// A list entry for a test or a repair: its title, its error when it has one, and a link to its help topic.
    /// </summary>
    internal abstract class ProcessorListBoxItem : ListBoxItem
    {
        protected ProcessorListBoxItem([NotNull] ProcessorItem item)
        {
            var panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = item.GetTitle(), FontWeight = FontWeights.Bold });

            if (item.Error != null)
            {
                panel.Children.Add(new TextBlock { Text = item.Error.Message, Foreground = Brushes.Red, TextWrapping = TextWrapping.Wrap });
            }

            var topic = item.GetHelpTopic();
            if (topic != null)
            {
                var link = new Hyperlink(new Run("Help"));
                link.Click += delegate { Application.Documentation.ShowTopic(topic); };
                panel.Children.Add(new TextBlock(link));
            }

            Content = panel;
        }
    }
}

namespace QuabeNix.ScheduleTriggers
{
    using System.Windows.Controls;
    using System.Windows.Data;
    using QuabeNix.Controls;

    /// <summary>
    /// Edits a schedule's trigger, the start (StartDate, StartTime) and Interval (minutes) of its data context, and lists
    /// its triggers.
    /// </summary>
    public class ScheduleTriggersEditor : AAUserControl
    {
        [NotNull]
        private readonly ListBox _list = new ListBox();

        public ScheduleTriggersEditor()
        {
            var start = new DatePicker();
            start.SetBinding(DatePicker.SelectedDateProperty, new Binding("StartDate") { Mode = BindingMode.TwoWay });
            var time = new TextBox();
            time.SetBinding(TextBox.TextProperty, new Binding("StartTime") { Mode = BindingMode.TwoWay, StringFormat = @"hh\:mm" });
            var interval = new TextBox();
            interval.SetBinding(TextBox.TextProperty, new Binding("Interval") { Mode = BindingMode.TwoWay, TargetNullValue = string.Empty });
            _list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ScheduleTriggers"));

            var panel = new StackPanel();
            panel.Children.Add(new Label { Content = "Start" });
            panel.Children.Add(start);
            panel.Children.Add(time);
            panel.Children.Add(new Label { Content = "Every (minutes)" });
            panel.Children.Add(interval);
            panel.Children.Add(_list);
            Content = panel;
        }

        /// <summary>
        /// The list of the triggers.
        /// </summary>
        [CanBeNull]
        public ListBox GetList() => _list;
    }
}

namespace QuabeNix.Controls
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Edits the value of a flags enumeration (EditValue) with a check box for each of its single flags.
    /// </summary>
    public class FlaggedEnumeratorEditor : ItemsControl
    {
        [NotNull]
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue),
            typeof(Enum),
            typeof(FlaggedEnumeratorEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((FlaggedEnumeratorEditor)d).ShowFlags()));

        [CanBeNull]
        public Enum EditValue
        {
            get => (Enum)GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        private void ShowFlags()
        {
            var value = EditValue;
            var type = value?.GetType();
            ItemsSource = value == null ? null : Enum.GetValues(type).Cast<Enum>()
                .Select(item => Convert.ToInt64(item))
                .Where(flag => flag != 0 && (flag & (flag - 1)) == 0)
                .Select(flag =>
                    {
                        var box = new CheckBox { Content = Enum.ToObject(type, flag), IsChecked = (Convert.ToInt64(value) & flag) != 0 };
                        box.Click += (sender, e) =>
                            {
                                var bits = Convert.ToInt64(EditValue);
                                EditValue = (Enum)Enum.ToObject(type, box.IsChecked == true ? bits | flag : bits & ~flag);
                            };
                        return box;
                    })
                .ToList();
        }
    }
}

namespace QuabeNix.Runner
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using QuabeNix.Controls;

    /// <summary>
    /// Chooses the account that steps run as: one of the accounts, or none to keep the default, which the
    /// first item shows.
    /// </summary>
    public class RunAsEditor : AAUserControl
    {
        [NotNull]
        public static readonly DependencyProperty DefaultRunAsUserProperty = DependencyProperty.Register(nameof(DefaultRunAsUser), typeof(RunAsUser?), typeof(RunAsEditor), new PropertyMetadata(null, ItemsChanged));

        [NotNull]
        public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.Register(nameof(DefaultText), typeof(string), typeof(RunAsEditor), new PropertyMetadata(null, ItemsChanged));

        [NotNull]
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(RunAsUser?), typeof(RunAsEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, EditValueChanged));

        [NotNull]
        private readonly ComboBox _comboBox = new ComboBox();

        private bool _isSelecting;

        public RunAsEditor()
        {
            _comboBox.SelectionChanged += ComboBox_SelectionChanged;
            Content = _comboBox;
            RefreshItems();
        }

        /// <summary>
        /// The account that none stands for, if one.
        /// </summary>
        public RunAsUser? DefaultRunAsUser
        {
            get { return this.GetValue<RunAsUser?>(DefaultRunAsUserProperty); }
            set { SetValue(DefaultRunAsUserProperty, value); }
        }

        /// <summary>
        /// The text after the default account, such as where the default comes from.
        /// </summary>
        [CanBeNull]
        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }

        /// <summary>
        /// The chosen account; none keeps the default.
        /// </summary>
        public RunAsUser? EditValue
        {
            get { return this.GetValue<RunAsUser?>(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        private static void ItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RunAsEditor)d).RefreshItems();
        }

        private static void EditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RunAsEditor)d).SelectEditValue();
        }

        private void RefreshItems()
        {
            var items = new List<Choice> { new Choice(null, (DefaultRunAsUser?.GetDisplay() + " " + DefaultText).Trim()) };
            items.AddRange(new[] { RunAsUser.DeployUser, RunAsUser.LocalSystem }.Select(item => new Choice(item, item.GetDisplay())));
            _isSelecting = true;
            _comboBox.ItemsSource = items;
            _isSelecting = false;
            SelectEditValue();
        }

        private void SelectEditValue()
        {
            _isSelecting = true;
            _comboBox.SelectedItem = _comboBox.Items.OfType<Choice>().FirstOrDefault(item => item.Value == EditValue);
            _isSelecting = false;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_isSelecting && _comboBox.SelectedItem is Choice choice)
            {
                EditValue = choice.Value;
            }
        }

        private sealed class Choice
        {
            public Choice(RunAsUser? value, [NotNull] string text)
            {
                Value = value;
                Text = text;
            }

            public RunAsUser? Value { get; }

            [NotNull]
            public string Text { get; }

            public override string ToString() => Text;
        }
    }
}

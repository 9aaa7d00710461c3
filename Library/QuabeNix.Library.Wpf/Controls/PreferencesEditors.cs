namespace QuabeNix.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A password box whose password can be bound (Password).
    /// </summary>
    public class PasswordEditor : UserControl
    {
        [NotNull]
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(nameof(Password), typeof(string), typeof(PasswordEditor),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        private readonly PasswordBox _box = new PasswordBox();

        public PasswordEditor()
        {
            Content = _box;
            _box.PasswordChanged += (sender, e) => Password = _box.Password;
        }

        [CanBeNull]
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (PasswordEditor)d;
            var text = e.NewValue as string ?? string.Empty;
            if (editor._box.Password != text)
            {
                editor._box.Password = text;
            }
        }
    }

    /// <summary>
    /// Edits a time span (Value) as a number of minutes.
    /// </summary>
    public class TimeSpanEditor : TextBox
    {
        [NotNull]
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(TimeSpan), typeof(TimeSpanEditor),
            new FrameworkPropertyMetadata(TimeSpan.Zero, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public TimeSpanEditor()
        {
            TextChanged += (sender, e) =>
            {
                double minutes;
                if (double.TryParse(Text, out minutes))
                {
                    Value = TimeSpan.FromMinutes(minutes);
                }
            };
        }

        public TimeSpan Value
        {
            get { return (TimeSpan)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (TimeSpanEditor)d;
            var text = ((TimeSpan)e.NewValue).TotalMinutes.ToString();
            if (editor.Text != text)
            {
                editor.Text = text;
            }
        }
    }
}

namespace QuabeNix
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// A text that fades out a few seconds after it is made visible.
    /// </summary>
    public class AutoFadeTextBlock : TextBlock
    {
        public AutoFadeTextBlock()
        {
            IsVisibleChanged += (sender, e) =>
            {
                if (IsVisible)
                {
                    BeginAnimation(OpacityProperty, new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(1))) { BeginTime = TimeSpan.FromSeconds(3) });
                }
            };
        }
    }
}

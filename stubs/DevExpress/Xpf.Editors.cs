// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Editors (and the Validation and Native namespaces it imports).

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Editors.Validation;

namespace DevExpress.Xpf.Editors
{
    // The editors here are built on different WPF controls, so the edit value they share is an
    // attached property that any of them takes: a combo box's selected item, a text box's text (a spin box's number).
    public static class BaseEdit
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.RegisterAttached("EditValue", typeof(object), typeof(BaseEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TextEdit)?.ShowEditValue(e.NewValue);
            (d as ComboBoxEdit)?.SetCurrentValue(Selector.SelectedItemProperty, e.NewValue);
        }
    }

    // Validate is raised when the value is committed: on Enter, which posts a valid value to the Text binding, and
    // when the box is left, where an invalid value is not posted to a binding that waits for that. The error shows as
    // the box's tooltip.
    public class TextEdit : TextBox
    {
        private bool _postingText;

        public event EventHandler<ValidationEventArgs> Validate;

        internal void ShowEditValue(object value)
        {
            if (!_postingText)
            {
                SetCurrentValue(TextProperty, Convert.ToString(value, CultureInfo.CurrentCulture));
            }
        }

        protected virtual object ToEditValue(string text)
        {
            return text;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            _postingText = true;
            SetCurrentValue(BaseEdit.EditValueProperty, ToEditValue(Text));
            _postingText = false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter && !AcceptsReturn && RaiseValidate())
            {
                GetBindingExpression(TextProperty)?.UpdateSource();
            }
        }

        // Raises LostFocus, already handled when the value is invalid.
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            e.Handled = !RaiseValidate();
            base.OnLostFocus(e);
        }

        private bool RaiseValidate()
        {
            if (Validate == null)
            {
                return true;
            }

            var args = new ValidationEventArgs { Value = GetValue(BaseEdit.EditValueProperty) };
            Validate?.Invoke(this, args);
            ToolTip = args.IsValid ? null : args.ErrorContent;
            return args.IsValid;
        }
    }

    public class SpinEdit : TextEdit
    {
        protected override object ToEditValue(string text)
        {
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var number) ? number : (object)null;
        }
    }

    public class PopupBaseEdit : TextEdit
    {
        private bool _isPopupOpen;

        public bool IsPopupOpen
        {
            get { return _isPopupOpen; }
            set
            {
                if (_isPopupOpen == value)
                {
                    return;
                }
                _isPopupOpen = value;
                if (value)
                {
                    PopupOpened?.Invoke(this, new RoutedEventArgs());
                }
            }
        }

        public event RoutedEventHandler PopupOpened;

        public void ClosePopup()
        {
            IsPopupOpen = false;
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        public bool IsTextEditable
        {
            get { return IsEditable; }
            set { IsEditable = value; }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SetCurrentValue(BaseEdit.EditValueProperty, SelectedItem);
        }
    }

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public object EditValue { get; set; }

        public string DisplayText { get; set; }

        public bool Handled { get; set; }
    }
}

namespace DevExpress.Xpf.Editors.Validation
{
    public class ValidationEventArgs : EventArgs
    {
        public object Value { get; set; }

        public bool IsValid { get; set; } = true;

        public object ErrorContent { get; set; }

        public bool Handled { get; set; }

        public void SetError(object errorContent)
        {
            IsValid = false;
            ErrorContent = errorContent;
        }
    }
}

namespace DevExpress.Xpf.Editors.Native
{
    // ScheduleIdColumn imports this namespace but names none of its types; this marker only keeps the
    // namespace in being.
    internal static class NamespaceMarker
    {
    }
}

// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.Xpf.Editors (and the Validation and Native namespaces it imports).

using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors.Validation;

namespace DevExpress.Xpf.Editors
{
    // The editors here are built on different WPF controls, so the edit value they share is an
    // attached property that any of them takes.
    public static class BaseEdit
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.RegisterAttached("EditValue", typeof(object), typeof(BaseEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    }

    public class TextEdit : TextBox
    {
        public event EventHandler<ValidationEventArgs> Validate;
    }

    public class SpinEdit : TextEdit
    {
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

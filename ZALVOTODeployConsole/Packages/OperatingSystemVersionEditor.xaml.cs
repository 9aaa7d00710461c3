/*
 * Popup editor for a nullable OperatingSystemVersion whose EditValue mirrors the popup view
 * model's Value. EditValueChanged copies a bound value into the view model, and ViewModelChanged
 * copies edits made in the popup back to EditValue, which binds two-way by default. The popup
 * cannot be accepted with a null value. Return opens the popup from the editor and closes it from
 * inside.
 */
using System.Windows;
using System.Windows.Input;
using QuabeNix.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    public partial class OperatingSystemVersionEditor
    {
        [NotNull]
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue",
            typeof(OperatingSystemVersion?),
            typeof(OperatingSystemVersionEditor),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                EditValueChanged));

        public OperatingSystemVersion? EditValue
        {
            get => (OperatingSystemVersion?)GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        /// <summary>
        /// This cast is valid only after the constructor has assigned the popup's DataContext.
        /// </summary>
        [NotNull]
        private OperatingSystemVersionAllViewModel ViewModel => (OperatingSystemVersionAllViewModel)Popup.DataContext;

        public OperatingSystemVersionEditor()
        {
            InitializeComponent();

            // The view model is created before subscribing, since ViewModel reads it back from the
            // DataContext.
            Popup.DataContext = new OperatingSystemVersionAllViewModel();
            ViewModel.PropertyChanged.Published += ViewModelChanged;
        }

        private static void EditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (OperatingSystemVersionEditor) d;
            control.ViewModel.Value = control.EditValue;
        }

        private FrameworkElement _control;

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Remembers the loaded element so the popup can give it focus when it opens; _control
            // stays null until this Loaded fires.
            _control = (FrameworkElement) sender;
        }

        private void PopupEdit_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                Popup.ClosePopup();
        }

        private void Popup_OnPopupOpened(object sender, RoutedEventArgs e)
        {
            _control.Focus();
        }

        private void Popup_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return on the closed editor opens the popup. Marking the key handled keeps later
            // KeyDown handlers on the route from acting on the same key.
            if (e.Key == Key.Return)
            {
                Popup.IsPopupOpen = true;
                e.Handled = true;
            }
        }

        private void Popup_OnValidate(object sender, ValidationEventArgs e)
        {
            // A null value fails validation, so the popup cannot commit an empty version.
            e.IsValid = e.Value != null;
        }

        private void ViewModelChanged(ViewModelPropertyChangedEventArgs e)
        {
            // Only a change of Value is copied, so other view model notifications leave EditValue
            // alone.
            if (e.HasProperty(nameof(OperatingSystemVersionViewModel.Value)))
                EditValue = ViewModel.Value;
        }
    }
}

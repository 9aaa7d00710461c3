namespace QuabeNix.License
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using QuabeNix.Resources;

    /// <summary>
    /// Shows its content; while the product licence is Free, also a lock on the icon's side and the text that tells
    /// which licence the feature needs as the tooltip, shown even where the feature is disabled.
    /// </summary>
    public class UpgradeForFeature : ContentControl
    {
        [NotNull]
        public static readonly DependencyProperty LicenseTextProperty =
            DependencyProperty.Register(nameof(LicenseText), typeof(string), typeof(UpgradeForFeature), new FrameworkPropertyMetadata(null, OnLicenseTextChanged));

        [NotNull]
        public static readonly DependencyProperty IconAlignmentProperty =
            DependencyProperty.Register(nameof(IconAlignment), typeof(Dock), typeof(UpgradeForFeature), new FrameworkPropertyMetadata(Dock.Left));

        /// <summary>
        /// Whether the lock shows, when a binding decides it rather than the licence.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty CustomShowLockProperty = DependencyProperty.Register("CustomShowLock", typeof(bool?), typeof(UpgradeForFeature),
            new FrameworkPropertyMetadata(null, OnLicenseTextChanged));

        [NotNull]
        private static readonly DependencyProperty ShowsLockProperty =
            DependencyProperty.Register("ShowsLock", typeof(bool), typeof(UpgradeForFeature), new FrameworkPropertyMetadata(false));

        public UpgradeForFeature()
        {
            var lockIcon = new FrameworkElementFactory(typeof(Image));
            lockIcon.SetValue(Image.SourceProperty, StandardSVGs.Lock);
            lockIcon.SetValue(WidthProperty, 16.0);
            lockIcon.SetValue(HeightProperty, 16.0);
            lockIcon.SetValue(MarginProperty, new Thickness(2, 0, 2, 0));
            lockIcon.SetBinding(VisibilityProperty, new Binding { Path = new PropertyPath(ShowsLockProperty), RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            lockIcon.SetBinding(DockPanel.DockProperty, new Binding(IconAlignmentProperty.Name) { RelativeSource = RelativeSource.TemplatedParent });
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(lockIcon);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            Template = new ControlTemplate(typeof(UpgradeForFeature)) { VisualTree = panel };
            ToolTipService.SetShowOnDisabled(this, true);
            Loaded += (sender, e) =>
            {
                ProductLicense.Current.LicenseChanged.Subscribe(OnLicenseChanged);
                ShowLicense();
            };
            Unloaded += (sender, e) => ProductLicense.Current.LicenseChanged.Unsubscribe(OnLicenseChanged);
        }

        [CanBeNull]
        public string LicenseText
        {
            get { return (string)GetValue(LicenseTextProperty); }
            set { SetValue(LicenseTextProperty, value); }
        }

        public Dock IconAlignment
        {
            get { return (Dock)GetValue(IconAlignmentProperty); }
            set { SetValue(IconAlignmentProperty, value); }
        }

        private static void OnLicenseTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (UpgradeForFeature)d;
            if (control.IsLoaded)
            {
                control.ShowLicense();
            }
        }

        private void OnLicenseChanged()
        {
            Dispatcher.BeginInvoke(new Action(ShowLicense));
        }

        private void ShowLicense()
        {
            var isFree = ProductLicense.Current.IsFreeMode;
            SetValue(ShowsLockProperty, (bool?)GetValue(CustomShowLockProperty) ?? isFree);
            ToolTip = isFree ? LicenseText : null;
        }
    }
}

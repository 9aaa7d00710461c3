/*
 * Provides a sidebar section with a Package dependency property of any type. Each change to that
 * property is re-raised as the PackageChanged event.
 */
using System.Windows;
using QuabeNix;
using QuabeNix.Controls;
namespace QuabeNix.ZALVOTODeploy.Schedules {
    public partial class ScheduleListSidebarDetailsSection : AAUserControl {
        [NotNull]
        public static readonly DependencyProperty PackageProperty =
            DependencyProperty.Register(
                nameof(Package), typeof(object), typeof(ScheduleListSidebarDetailsSection), new FrameworkPropertyMetadata(null, OnPackageChanged));
        public ScheduleListSidebarDetailsSection() {
            InitializeComponent();
        }
        public object Package {
            get { return GetValue(PackageProperty); }
            set { SetValue(PackageProperty, value); }
        }
        public event DependencyPropertyChangedEventHandler PackageChanged;
        /// <summary>
        /// d is always this control type because the property is registered with this class as
        /// owner. The args carry the old and new values. With no handlers attached, nothing
        /// happens.
        /// </summary>
        private static void OnPackageChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((ScheduleListSidebarDetailsSection)d).PackageChanged?.Invoke(d, e);
        }
    }
}

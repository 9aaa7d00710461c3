/*
 * Code-behind for the packages sidebar section; it only loads its XAML.
 */
using QuabeNix.Controls;
namespace QuabeNix.ZALVOTODeploy.Schedules {
    public partial class ScheduleListSidebarPackagesSection : AAUserControl {
        public ScheduleListSidebarPackagesSection() {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the targets sidebar section; it only loads its XAML.
 */
using QuabeNix.Controls;
namespace QuabeNix.ZALVOTODeploy.Schedules {
    public partial class ScheduleListSidebarTargetsSection : AAUserControl {
        public ScheduleListSidebarTargetsSection() {
            InitializeComponent();
        }
    }
}

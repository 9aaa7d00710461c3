/*
 * Code-behind that loads the sidebar markup shown when no schedule is selected.
 */
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    public partial class ScheduleListSidebarNoSelection 
    {
        public ScheduleListSidebarNoSelection()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind that loads the sidebar markup for a multiple-schedule selection.
 */
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    public partial class ScheduleListSidebarMultipleSelection 
    {
        public ScheduleListSidebarMultipleSelection()
        {
            InitializeComponent();
        }
    }
}

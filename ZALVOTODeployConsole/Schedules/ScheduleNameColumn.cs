using System.Windows;
using System.Windows.Data;
using QuabeNix.DevEx;
using QuabeNix.ZALVOTODeploy;
using DevExpress.Xpf.Grid;

namespace QuabeNix.ZALVOTODeploy.Schedules
{
    /// <summary>
    /// <see cref="GridColumnText"/> that specifies a 
    /// <see cref="ScheduleViewModel.NameProperty"/> binding.
    /// </summary>
    public class ScheduleNameColumn : GridColumnText
    {
        /// <summary>
        /// Creates a new <see cref="ScheduleNameColumn"/>.
        /// </summary>
        public ScheduleNameColumn()
        {
            Width = 150;
            // The binding path comes from the declared property name, so renaming the view-model
            // property keeps this column in step.
            Binding = new Binding(ScheduleViewModel.NameProperty.Name);
            Name = "NameColumn";
            Header = DeployAppStrings.Column_Name;
        }
    }
}

/*
 * Menu item that raises WPF's routed ApplicationCommands.Open under a localized edit-schedule
 * caption and schedule-edit icon.
 */
using System.Windows.Automation;
using System.Windows.Input;
using QuabeNix.Bars;
using Resources = QuabeNix.Resources.StandardSVGs;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	public sealed class EditScheduleMenuItem : CommandMenuBarItem
	{
		public EditScheduleMenuItem()
			: base(ApplicationCommands.Open, DeployAppStrings.Menu_Edit_Schedule, QuabeNix.Resources.StandardSVGs.ScheduleEdit)
		{
		}
	}
}

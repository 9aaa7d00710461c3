/*
 * Menu item for the new-schedule command whose label and tooltip follow the current license.
 * Outside pro mode it reads "New Schedule (PRO)" with the hint "(requires pro mode)". In pro mode
 * it reads "New Schedule" with an empty tooltip.
 */
using QuabeNix.Bars;
using QuabeNix.License;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    internal sealed class CreateScheduleMenuItem : CommandMenuBarItem
    {
        public CreateScheduleMenuItem()
            : base(ConsoleCommands.NewSchedule, Caption, ConsoleIcons.ScheduleAdd32)
        {
            ToolTip = GetLicenseHint();

            // Each license change rewrites both the caption and the tooltip through the
            // dispatcher, since the event may not arrive on the UI thread.
            ProductLicenseViewModel.Current.LicenseChanged.Subscribe(() =>
                Dispatcher.SafeInvoke(() =>
                {
                    Text = Caption;
                    ToolTip = GetLicenseHint();
                }));
        }

        private static string Caption
        {
            get
            {
                if (!ProductLicenseViewModel.Current.IsProMode)
                    return "New Schedule (PRO)";
                return "New Schedule";
            }
        }

        private string GetLicenseHint()
        {
            if (!ProductLicenseViewModel.Current.IsProMode)
                return "(requires pro mode)";
            return string.Empty;
        }
    }
}

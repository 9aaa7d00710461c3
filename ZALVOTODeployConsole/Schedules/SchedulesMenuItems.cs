/*
 * Defines menu bar items for schedule commands. Each one passes a ScheduleCommands command,
 * caption and icon to CommandMenuBarItem. The attach-schedule and new-schedule items wrap their
 * header in UpgradeForFeature, which carries the schedule licence text, and set fixed automation
 * ids.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.License;
using QuabeNix.Resources;
namespace QuabeNix.ZALVOTODeploy.Schedules {
    internal class AttachPackagesMenuItem : CommandMenuBarItem {
        public AttachPackagesMenuItem()
            : base(ScheduleCommands.AttachPackages, DeployAppStrings.Menu_Attach_Packages,
                ApplicationSVGs.AttachPackage) {}
    }
    internal class AttachScheduleMenuItem : CommandMenuBarItem {
        public AttachScheduleMenuItem()
            : base(
                ScheduleCommands.AttachSchedule, DeployAppStrings.Menu_Attach_Schedule,
                StandardSVGs.AttachSchedule) {
            Header = new UpgradeForFeature {
                LicenseText = DeployAppStrings.License_Required_for_Schedules
            };
            // The header content is bound to Caption by path, so it follows that binding after
            // construction.
            var binding = new Binding(nameof(Caption));
            ((UpgradeForFeature)Header).SetBinding(ContentControl.ContentProperty, binding);
            // A fixed automation id lets UI automation find this item.
            AutomationProperties.SetAutomationId(this, "attach-schedule-menu-item-B4CD470F");
        }
    }
    internal class DetachScheduleMenuItem : CommandMenuBarItem {
        public DetachScheduleMenuItem()
            : base(
                ScheduleCommands.DetachSchedule, DeployAppStrings.Menu_Detach_Schedule,
                StandardSVGs.DetachSchedule) {}
    }
    internal sealed class NewScheduleMenuItem : CommandMenuBarItem {
        public NewScheduleMenuItem()
            : base(
                ScheduleCommands.NewSchedule, DeployAppStrings.Menu_New_Schedule,
                StandardSVGs.Schedule) {
            Header = new UpgradeForFeature {
                LicenseText = DeployAppStrings.License_Required_for_Schedules,
                Content = Caption
            };
            AutomationProperties.SetAutomationId(this, "new-schedule-menu-item-E9DAE0E8");
        }
    }
}

/*
 * Adds an options-menu entry to the Administration group that runs the ShowRBAC console command,
 * labelled with the RBAC window title and shown with a lock icon.
 */
using QuabeNix.ZALVOTODeploy.Commands;
using QuabeNix.Resources;
using QuabeNix.Resources.OptionsMenu;
using System.Windows.Automation;

namespace QuabeNix.ZALVOTODeploy.RBAC
{
    public sealed class RBACMenuItem : OptionMenuItem
    {
        public RBACMenuItem() : base(ConsoleCommands.ShowRBAC, DeployAppStrings.RBAC_Window_Title, StandardSVGs.Lock)
        {
            // The fixed automation id lets UI automation find this item whatever the localized
            // title is.
            AutomationProperties.SetAutomationId(this, "rbac-menu-item-EAF34AAA");
        }

        public override OptionsGroupIds Group => OptionsGroupIds.Administration;

        public override int SortOrder => 0;
    }
}

/*
 * Check menu item bound to the enable-item command; the underscore in the caption marks E as its
 * access key.
 */
using QuabeNix.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    internal sealed class EnableItemCommandBarCheck : CommandCheckMenuBarItem
    {
        public EnableItemCommandBarCheck() : base(ConsoleCommands.EnableItem, "_Enabled")
        {
        }
    }
}

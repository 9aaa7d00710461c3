/*
 * Menu item that binds the open-package command to the caption "Show Package" and the Package32
 * icon.
 */
using QuabeNix.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    internal sealed class ShowPackageMenuItem : CommandMenuBarItem
    {
        public ShowPackageMenuItem()
            : base(ConsoleCommands.OpenPackage, "Show Package", ConsoleIcons.Package32)
        {
        }
    }
}

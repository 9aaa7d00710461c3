/*
 * Menu item that binds the library package download command to the caption "Download Checked".
 */
using QuabeNix.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    internal sealed class DownloadLibraryPackageMenuItem : CommandMenuBarItem
    {
        public DownloadLibraryPackageMenuItem()
            : base(ConsoleCommands.DownloadLibraryPackage, "Download Checked")
        {
        }
    }
}

using QuabeNix.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    internal sealed class ShowPackageMenuItem : CommandMenuBarItem
    {
        public ShowPackageMenuItem()
            : base(ConsoleCommands.ShowPackage, "Show Package", ConsoleIcons.Package32)
        {
        }
    }
}

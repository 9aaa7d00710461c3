/*
 * Recent-file entry that runs ConsoleCommands.ImportFile with the file name as both its caption
 * and its command parameter.
 */
using QuabeNix.Bars;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.Resources;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal class ImportFileRecentMenuItem : CommandMenuBarItem
	{
		public ImportFileRecentMenuItem(string fileName)
			: base(ConsoleCommands.ImportFile, fileName, StandardSVGs.File)
		{
			CommandParameter = fileName;
		}
	}
}

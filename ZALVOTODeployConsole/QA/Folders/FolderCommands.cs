/*
 * Console command that finds a folder view model by the key in Folder and sends the main window to
 * its node, failing with that key when no folder matches.
 */
using System;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.QA.Folders
{
	#region ShowFolderPageCommand
	/// <summary>
	/// Console command which shows a folder page
	/// </summary>
	[PublicAPI, LocalizationRequired(false)]
	internal class ShowFolderPageCommand : QAConsoleCommand
	{
		#region Properties
		public string Folder { get; set; }
		#endregion

		protected override void Execute()
		{
			FolderViewModel folder = FolderViewModel.FindFolder(Folder);
			if (folder == null)
			{
				throw new Exception("Cannot find folder with key: " + Folder);
			}
			Invoke(App.MainWindow.GotoNode, folder.Node);
		}
	}
	#endregion
}

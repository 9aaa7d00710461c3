/*
 * Console commands that drive the package UI: saving and closing the first PackageWindow, filling
 * text boxes in the install step and package detail editors, opening a package's page in the main
 * window, and creating a test package. Controls are found with FindControl and changed through
 * Invoke. NewTestPackageCommand builds and saves a Package, waits for its view model to appear,
 * then runs ShowPackagePageCommand by Id, so both go through the same FindPackage lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using QuabeNix;
using QuabeNix.Containers;
using QuabeNix.ZALVOTODeploy.Packages;
using QuabeNix.ZALVOTODeploy.Packages.Steps;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.QA.Packages
{
	#region ClosePackageWindowCommand
	/// <summary>
	/// Console command which closes the package window
	/// </summary>
	internal class ClosePackageWindowCommand : QAConsoleCommand
	{
		protected override void Execute()
		{
			PackageWindow window = FindControl<PackageWindow>(0);
			// Save runs against the window first; Close follows as a separate Invoke.
			Invoke(() => ApplicationCommands.Save.Execute(null, window));
			Invoke(window.Close);
		}
	}
	#endregion

	#region SavePackageWindowCommand
	/// <summary>
	/// Console command which saves the package window
	/// </summary>
	internal class SavePackageWindowCommand : QAConsoleCommand
	{
		protected override void Execute()
		{
			PackageWindow window = FindControl<PackageWindow>(0);
			Invoke(() => ApplicationCommands.Save.Execute(null, window));
		}
	}
	#endregion

	#region SetInstallStepEditorCommand
	/// <summary>
	/// Console command which sets a value in the install step editor
	/// </summary>
	[PublicAPI]
	internal class SetInstallStepEditorCommand : QAConsoleCommand
	{
		#region Properties
		public string InstallFile { get; set; }
		#endregion

		protected override void Execute()
		{
			InstallStepEditor editor = FindControl<InstallStepEditor>(0);
			if (InstallFile != null)
			{
				// A null InstallFile leaves the box untouched, while an empty string still
				// overwrites it.
				Invoke(() => editor.FileNameBox.Text = InstallFile.AsString());
			}
		}
	}
	#endregion

	#region SetPackageWindowCommand
	/// <summary>
	/// Console command which sets a value in the package window
	/// </summary>
	internal class SetPackageWindowCommand : QAConsoleCommand
	{
		#region Properties
		public string Name { get; set; }
		#endregion

		protected override void Execute()
		{
			// The editor is switched to index 0 before the PackageDetailsControl is looked up.
			SwitchToStep(0);
			PackageDetailsControl editor = FindControl<PackageDetailsControl>(0);
			if (Name != null)
			{
				Invoke(() => editor.NameBox.Text = Name);
			}
		}

		private void SwitchToStep(int index)
		{
			PackageEditor editor = FindControl<PackageEditor>(0);
			Invoke(() => editor.SelectIndex(index));
		}
	}
	#endregion

	#region ShowPackagePageCommand
	/// <summary>
	/// Console command which shows a package page from the package list
	/// </summary>
	[LocalizationRequired(false)]
	internal class ShowPackagePageCommand : QAConsoleCommand
	{
		#region Properties
		public string Caption { get; set; }
		public PackageId Id { get; set; }
		public bool MostRecent { get; set; }
		/// <summary>
		/// Builds a description of the search for error text, e.g. Caption "Web*" with MostRecent
		/// gives "Caption = Web*; MostRecent".
		/// </summary>
		public string SelectorText
		{
			get
			{
				List<string> parts = new List<string>();
				if (Caption.IsNotEmpty())
				{
					parts.Add("Caption = " + Caption);
				}
				if (Id != null)
				{
					parts.Add("Id = " + Id);
				}
				if (Shared)
				{
					parts.Add("Shared");
				}
				if (MostRecent)
				{
					parts.Add("MostRecent");
				}
				return parts.JoinWith("; ");
			}
		}
		public bool Shared { get; set; }
		#endregion

		protected override void Execute()
		{
			// WaitForObject retries FindPackage and reports SelectorText if nothing turns up; the
			// one-second sleep follows the navigation.
			PackageViewModel item = WaitForObject(FindPackage, "Cannot find package: " + SelectorText);
			Invoke(App.MainWindow.GotoNode, item.Node);
			System.Threading.Thread.Sleep(1000);
		}

		private PackageViewModel FindPackage()
		{
			INotifyCollectionView<PackageViewModel> items = PackageViewModel.AllPackages;
			PackageViewModel result = null;
			// MostRecent takes precedence over Caption and picks the highest integer Id; Caption
			// is matched as a wildcard pattern against package names, and the first match wins.
			if (MostRecent)
			{
				result = items.OrderBy(item => item.Id.AsInt()).LastOrDefault();
			}
			else if ((Caption != null) && Caption.IsNotEmpty())
			{
				System.Text.RegularExpressions.Regex pattern = Caption.CreateWildcardPattern();
				result = items.FirstOrDefault(item => pattern.IsMatch(item.Name));
			}
			// Id is used only when the earlier branches found nothing or were not asked for.
			if ((result == null) && (Id != null))
			{
				result = items.FirstOrDefault(item => (item.Id == Id));
			}
			return result;
		}
	}
	#endregion

	#region NewTestPackageCommand
	/// <summary>
	/// Console command which creates a test package and opens it in the package editor
	/// </summary>
	[PublicAPI, LocalizationRequired(false)]
	internal class NewTestPackageCommand : QAConsoleCommand
	{
		#region Properties
		public string Name { get; set; }
		public TestPackageType Type { get; set; }
		#endregion

		protected override void Execute()
		{
			Name = Name.IfEmpty("Test");
			// The package goes into the first folder path, if there is one, and its default steps
			// are cleared so it holds only the step chosen by Type.
			string folder = PackageFolder.GetPaths().FirstOrDefault();
			Package package = new Package(Name);
			if (folder != null)
			{
				package.FolderId = folder;
			}
			package.Steps.Clear();
			switch (Type)
			{
				case TestPackageType.Dir:
					{
						package.Steps.Add(new PowerShellStep { Script = "dir" });
						break;
					}
				case TestPackageType.Touch:
					{
						// Touch deletes the file its script writes, writes a command file under a
						// random GUID name into the repository directory, and adds an install step
						// pointing at it through $(Repository).
						FileSystem.TryDeleteFile(@"C:\Touch.txt");
						string fileName = Guid.NewGuid().ToString() + ".cmd";
						System.IO.File.WriteAllText(
							System.IO.Path.Combine(RepositorySettings.Current.ExpandedPath, fileName), @"echo . > C:\Touch.txt");
						package.Steps.Add(PackageStep.NewInstallStep("Install", true, Remote.Agent.StepErrorMode.StopProcess, @"$(Repository)\" + fileName, string.Empty, "0"));
						break;
					}
			}
			package.Save();
			// Waits up to 90 seconds for the saved package's view model, with dispatcher
			// invalidation on either side, before opening its page by Id.
			InvalidateAndWaitForDispatcher();
			WaitForObject(() => PackageViewModel.Get(package.Id), "Cannot find package: " + package.Id, seconds: 90);
			InvalidateAndWaitForDispatcher();
			new ShowPackagePageCommand { Id = package.Id }.DoExecute();
		}

		public enum TestPackageType
		{
			Dir,
			Touch
		}
	}
	#endregion

	#region SwitchPackageWindowCommand
	/// <summary>
	/// Console command which switches to the specified step in the package window
	/// </summary>
	internal class SwitchPackageWindowCommand : QAConsoleCommand
	{
		#region Properties
		public int Step { get; set; }
		#endregion

		protected override void Execute()
		{
			WaitForObject(() => FindControl<PackageEditor>(0), "Cannot find PackageEditor");
		}
	}
	#endregion
}

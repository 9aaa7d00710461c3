/*
 * Console commands that look up a library package by id, the selected package in the first
 * LibraryPackageList, or a package version, and return one value from it. Each lookup or selection
 * check throws before any flag is read, so an unknown id or an empty selection fails even when no
 * value is requested; when the flag is false, Result is left unset.
 */
using System;
using System.Linq;
using DevExpress.Xpf.Grid;
using QuabeNix.ZALVOTODeploy.Library;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.QA.Library
{
	#region GetLibraryPackageCommand
	/// <summary>
	/// Console command which returns a value from a library package
	/// </summary>
	[LocalizationRequired(false)]
	internal class GetLibraryPackageCommand : QAConsoleCommand
	{
		#region Properties
		public int Id { get; set; }
		public bool LatestVersionId { get; set; }
		#endregion

		protected override void Execute()
		{
			// The integer Id is turned into a LibraryPackageId with AsRowId before the lookup.
			LibraryPackageViewModel model = LibraryPackageViewModel.Get(Id.AsRowId<LibraryPackageId>());
			if (model == null)
			{
				throw new Exception("Unknown library package id: " + Id);
			}
			if (LatestVersionId)
			{
				// Returns the id of the package's latest version as an int.
				Result = model.LatestVersion.Id.AsInt();
			}
		}
	}
	#endregion

	#region GetLibraryPackageListCommand
	/// <summary>
	/// Console command which returns a value from the library package list
	/// </summary>
	[LocalizationRequired(false)]
	internal class GetLibraryPackageListCommand : QAConsoleCommand
	{
		#region Properties
		public bool Id { get; set; }
		#endregion

		protected override void Execute()
		{
			LibraryPackageList list = FindControl<LibraryPackageList>(0);
			if (Invoke(() => list.List.Grid.SelectedItems.IsEmpty()))
			{
				throw new Exception("No package is selected in list");
			}
			if (Id)
			{
				LibraryPackageViewModel model = Invoke(
					() => (LibraryPackageViewModel)list.List.Grid.SelectedItem);
				// Returns the selected package's id as an int, not the view model itself.
				Result = model.PackageId.AsInt();
			}
		}
	}
	#endregion

	#region GetLibraryPackageVersionCommand
	/// <summary>
	/// Console command which returns a value from a library package version
	/// </summary>
	[LocalizationRequired(false)]
	internal class GetLibraryPackageVersionCommand : QAConsoleCommand
	{
		#region Properties
		public LibraryPackageVersionId Id { get; set; }
		public bool VersionNumber { get; set; }
		#endregion

		protected override void Execute()
		{
			LibraryPackageVersionViewModel model = LibraryPackageVersionViewModel.Get(Id);
			if (model == null)
			{
				throw new Exception("Unknown package version: " + Id);
			}
			if (VersionNumber)
			{
				Result = model.VersionNumber;
			}
		}
	}
	#endregion
}

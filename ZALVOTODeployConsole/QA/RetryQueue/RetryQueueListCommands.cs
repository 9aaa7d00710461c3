/*
 * Console commands for the first RetryQueueList: reading the row count or the selected package's
 * retry fields, selecting the package with the highest Id, and moving the selected entry's next
 * try. Grid access goes through Invoke; setting and the non-count get both need a selection and
 * throw without one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.QA.RetryQueue
{
	#region GetRetryQueueListCommand
	/// <summary>
	/// Console command which returns a value from the retry queue list
	/// </summary>
	[PublicAPI, LocalizationRequired(false)]
	internal class GetRetryQueueListCommand : QAConsoleCommand
	{
		#region Properties
		public bool Count { get; set; }
		#endregion

		protected override void Execute()
		{
			RetryQueueList list = FindControl<RetryQueueList>(0);
			// Count returns the visible row count; otherwise the result is an object with the
			// selected item's Id, MaxTries, NextTry and RemainingTries.
			if (Count)
			{
				Result = Invoke(() => list.List.Grid.VisibleRowCount);
			}
			else
			{
				if (Invoke(() => list.List.Grid.SelectedItems.IsEmpty()))
				{
					throw new Exception("No retry queue package is selected in list");
				}
				RetryQueuePackageViewModel model = Invoke(
					() => (RetryQueuePackageViewModel)list.List.Grid.SelectedItem);
				dynamic result = new System.Dynamic.ExpandoObject();
				result.Id = model.Id;
				result.MaxTries = model.MaxTries;
				result.NextTry = model.NextTry;
				result.RemainingTries = model.RemainingTries;
				Result = result;
			}
		}
	}
	#endregion

	#region SelectRetryQueueListCommand
	/// <summary>
	/// Console command which selects an item in the retry queue list
	/// </summary>
	internal class SelectRetryQueueListCommand : QAConsoleCommand
	{
		#region Properties
		public bool Latest { get; set; }
		#endregion

		protected override void Execute()
		{
			if (Latest)
			{
				RetryQueueList list = FindControl<RetryQueueList>(0);
				Invoke(() =>
				{
					// Items come from the list's DataContext rather than the grid; with no items,
					// the selection is left alone.
					RetryQueuePackageViewModel view = ((IEnumerable<RetryQueuePackageViewModel>)list.DataContext).OrderBy(item => item.Id).LastOrDefault();
					if (view != null)
					{
						list.List.Grid.SelectRows(view);
					}
				});
			}
		}
	}
	#endregion

	#region SetRetryQueueListCommand
	/// <summary>
	/// Console command which sets a value in the retry queue list
	/// </summary>
	[PublicAPI, LocalizationRequired(false)]
	internal class SetRetryQueueListCommand : QAConsoleCommand
	{
		#region Properties
		public DateTime? NextTry { get; set; }
		#endregion

		protected override void Execute()
		{
			RetryQueueList list = FindControl<RetryQueueList>(0);
			RetryQueuePackageViewModel model = Invoke(
				() => (RetryQueuePackageViewModel)list.List.Grid.SelectedItem);
			if (model == null)
			{
				throw new Exception("No item selected in retry queue");
			}
			if (NextTry != null)
			{
				// The requested time is stored as LastTry, shifted back by the retry interval:
				// NextTry 12:00 with a 10-minute interval stores 11:50, and the model is then
				// saved through the client.
				model.RetryQueueComputerViewModel.Model.LastTry = NextTry.Value - OfflineSettings.Current.RetryInterval;
				RetryQueueComputerClient.Current.Save(model.RetryQueueComputerViewModel.Model);
			}
		}
	}
	#endregion
}

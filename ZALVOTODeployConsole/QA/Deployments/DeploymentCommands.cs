/*
 * Console commands that let a QA script read, select and wait on deployments. The get and select
 * commands use the first DeploymentList control through Invoke, while the wait command polls the
 * shared DeploymentViewModel.AllDeployments collection. Reading anything but the count needs a
 * selected row, which selecting with Latest can supply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DevExpress.Xpf.Grid;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.QA.Deployments
{
	#region GetDeploymentListCommand
	/// <summary>
	/// Console command which returns a value from the deployment list
	/// </summary>
	[LocalizationRequired(false)]
	internal class GetDeploymentListCommand : QAConsoleCommand
	{
		#region Properties
		public bool Count { get; set; }
		#endregion

		protected override void Execute()
		{
			DeploymentList list = FindControl<DeploymentList>(0);
			// With Count set, only the visible row count is returned; otherwise the result is an
			// object holding the selected deployment's Id and its schedule's Id.
			if (Count)
			{
				Result = Invoke(() => list.DeploymentsGrid.VisibleRowCount);
			}
			else
			{
				if (Invoke(() => list.DeploymentsGrid.SelectedItems.IsEmpty()))
				{
					throw new Exception("No deployment is selected in list");
				}
				DeploymentViewModel model = Invoke(
					() => (DeploymentViewModel)list.DeploymentsGrid.SelectedItem);
				dynamic result = new System.Dynamic.ExpandoObject();
				result.Id = model.Id;
				result.ScheduleId = model.Schedule.Id;
				Result = result;
			}
		}
	}
	#endregion

	#region SelectDeploymentListCommand
	/// <summary>
	/// Console command which selects an item in the deployment list
	/// </summary>
	internal class SelectDeploymentListCommand : QAConsoleCommand
	{
		#region Properties
		public bool Latest { get; set; }
		#endregion

		protected override void Execute()
		{
			if (Latest)
			{
				DeploymentList list = FindControl<DeploymentList>(0);
				Invoke(() =>
				{
					// Latest picks the deployment with the highest Id; an empty list leaves the
					// selection as it is.
					DeploymentViewModel view = list.Deployments.OrderBy(item => item.Id).LastOrDefault();
					if (view != null)
					{
						list.DeploymentsGrid.SelectRows(view);
					}
				});
			}
		}
	}
	#endregion

	#region WaitDeploymentCommand
	/// <summary>
	/// Console command which waits for a deployment to finish
	/// </summary>
	[PublicAPI, LocalizationRequired(false)]
	internal class WaitDeploymentCommand : QAConsoleCommand
	{
		#region Properties
		private IEnumerable<DeploymentViewModel> RunningDeployments
		{
			get { return DeploymentViewModel.AllDeployments.Where(item => item.IsRunning); }
		}
		#endregion

		protected override void Execute()
		{
			// Wait 15 seconds for the deployment to appear in the list
			DateTime start = DateTime.Now;
			// Polls every 100 ms for up to 15 seconds; if nothing is running by then, the list
			// below is empty and the command returns without error.
			while ((start.Elapsed().TotalSeconds < 15) && RunningDeployments.IsEmpty())
			{
				Thread.Sleep(100);
			}
			// Only deployments running at this moment are tracked; one that starts later is not
			// waited for.
			List<DeploymentViewModel> deployments = RunningDeployments.ToList();
			start = DateTime.Now;
			while (deployments.IsNotEmpty())
			{
				if (start.Elapsed().TotalMinutes > 15)
				{
					throw new Exception("Timed out waiting for deployments to finish");
				}
				Thread.Sleep(100);
				// A deployment is dropped once it is finished, no computer is running and every
				// computer is counted, e.g. Count 5 with Successful 3 and Failed 2.
				deployments.RemoveWhere(
					item => item.IsFinished
						&& (item.ComputerCounts.Running == 0)
						&& (item.ComputerCounts.Count == (item.ComputerCounts.Successful + item.ComputerCounts.Failed)));
			}
		}
	}
	#endregion
}

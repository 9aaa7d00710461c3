/*
 * Sends deployment and schedule notifications on a background STA thread, fed by other callers
 * through two thread-safe queues. Each pass of the worker drains single deployment ids first, then
 * schedule batches, then waits up to five seconds on an event. Shutdown also runs on process exit.
 * It clears the running flag, wakes the worker, shuts down the protocol client and waits for the
 * thread to end.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Threading;

using QuabeNix.Database;
using QuabeNix.Diagnostics;
using QuabeNix.License;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Diagnostics;
using QuabeNix.ZALVOTODeploy.Integration;
using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;
using QuabeNix.Threading;

namespace QuabeNix.ZALVOTODeploy.Reports
{
	[UsedImplicitly]
	partial class NotificationService : MarshalByRefObject, INotificationServiceBase
	{
		static NotificationService()
		{
			// Forces the static constructor of Program to run before this service is used.
			typeof(Program).InvokeStaticConstructor();
		}
		private readonly AutoResetEvent ExecuteNextEvent = new AutoResetEvent(false);

		[NotNull] private readonly ConcurrentQueue<DeploymentId> PendingDeployments = new();
		private readonly ConcurrentQueue<ScheduleDeployments> PendingSchedules = new();

		private readonly Thread ExecuteThread;
		private bool IsRunning = true;

		public NotificationService()
		{
			Log.Current.Debug(DeployEventIds.Deployment.StartNotificationService, "Starting NotificationService");
			ProductDatabaseConfig.Initialize(new DeploySchemaInfo());

			DeployProtocolClient.Initialize(false);
			ZALVOTOInventoryInstallation.Initialize();
			ZALVOTOInventoryInstallationViewModel.Initialize();

			// The worker starts only after the database, protocol client and inventory
			// initialization above has returned.
			ExecuteThread = Threads.CreateThread(Execute, "Deployment Notification Service");
			ExecuteThread.SetApartmentState(ApartmentState.STA);
			ExecuteThread.Start();

			AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
		}

		public void Enqueue(DeploymentId deploymentId)
		{
			// Enqueuing does not set the event, so a new item waits for the next pass, at most
			// about five seconds.
			PendingDeployments.Enqueue(deploymentId);
		}

		public void Enqueue(ScheduleId scheduleId, IEnumerable<DeploymentId> deploymentIds)
		{
			var notification = new ScheduleDeployments(scheduleId);
			deploymentIds.ForEach(notification.Deployments.Add);

			PendingSchedules.Enqueue(notification);
		}

		public void Shutdown()
		{
			// The flag is cleared before the event is set, so the woken worker sees it and leaves
			// its loop; Join then blocks until the current pass ends.
			IsRunning = false;
			ExecuteNextEvent.Set();
			DeployProtocolClient.Current.Shutdown(false);
			ExecuteThread.Join();
		}

		private void CurrentDomain_ProcessExit(object sender, EventArgs e)
		{
			Shutdown();
		}

		private void Execute()
		{
			while (IsRunning)
			{
				try
				{
					while (!PendingDeployments.IsEmpty)
					{
						if (PendingDeployments.TryDequeue(out var deploymentId))
						{
							SendDeploymentNotification(deploymentId);
						}
					}

					while (!PendingSchedules.IsEmpty)
					{
						if (PendingSchedules.TryDequeue(out var scheduleNotification))
						{
							// The bag keeps no order, so the ids are copied and sorted ascending
							// before sending.
							SendScheduleNotification(scheduleNotification.ScheduleId, scheduleNotification.Deployments.ToList().OrderBy(item => item));
						}
					}

					ExecuteNextEvent.WaitOne(TimeSpan.FromSeconds(5));
				}
				catch (ThreadAbortException)
				{
					// If a ThreadAbortException was already thrown then this exception will have no effect. So, we need to reset the exception to stop it from continuing up the stack.
					Thread.ResetAbort();
					break;  // Exit the loop.
				}
				catch (Exception exception)
				{
					// Other errors are logged and the loop continues; the failed item has already
					// been dequeued and is not retried.
					Log.Current.Error(exception);
				}
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.Infrastructure)]
		public override object? InitializeLifetimeService()
		{
			// A null lifetime lease keeps this remoting object alive for as long as its
			// application domain exists.
			return null;
		}

		private void SendDeploymentNotification(DeploymentId deploymentId)
		{
			var deployment = DeploymentClient.Current.Open(deploymentId);
			// A deployment that can't be opened is skipped without logging.
			if (deployment is not null)
			{
				DeploymentNotification.SendNotification(new DeploymentReportModel(deployment));
			}
		}

		private sealed class ScheduleDeployments
		{
			public ConcurrentBag<DeploymentId> Deployments { get; } = new();
			public ScheduleDeployments(ScheduleId scheduleId) { ScheduleId = scheduleId; }
			public ScheduleId ScheduleId { get; }
		}
	}
}

using System;
using System.Threading;
using QuabeNix;
using QuabeNix.QA;
using QuabeNix.Threading;

namespace QuabeNix.ZALVOTODeploy.QA.Application
{
	#region StopDeployCommand/StopDeployConsoleCommand
	/// <summary>
	/// Console command which closes the console
	/// </summary>
	[PublicAPI]
	internal class StopDeployCommand : StopDeployConsoleCommand
	{
	}

	/// <summary>
	/// Console command which closes the console
	/// </summary>
	[PublicAPI]
	internal class StopDeployConsoleCommand : QAConsoleCommand
	{
		protected override void Execute()
		{
			// Shutdown runs on a background thread so Execute can return before the application
			// closes.
			Threads.StartBackgroundThread(Shutdown, "Shutdown console");
		}

		private void Shutdown()
		{
			// Waits one second before the shutdown is requested from the background thread.
			Thread.Sleep(1000);
			// The shutdown goes through Invoke rather than being called directly from this
			// background thread.
			Invoke(
				() =>
				{
					App.Current.Shutdown();
				});
		}
	}
	#endregion

	#region RestartDeployCommand/RestartDeployConsoleCommand
	/// <summary>
	/// Console command which closes the console
	/// </summary>
	[PublicAPI]
	internal class RestartDeployCommand : StopDeployConsoleCommand
	{
		public RestartDeployCommand()
			: base()
		{
		}
	}

	/// <summary>
	/// Console command which closes the console
	/// </summary>
	[PublicAPI]
	internal class RestartDeployConsoleCommand : StopDeployConsoleCommand
	{
		public RestartDeployConsoleCommand()
			: base()
		{
		}
	}
	#endregion
}

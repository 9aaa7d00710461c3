/*
 * Modal progress dialog that runs a TestProcessor's Run on a BackgroundWorker, while a half-second
 * DispatcherTimer counts finished tests into the progress bar. Show assigns the processor before
 * ShowDialog, so it is set by the time Window_Loaded sizes the bar to the test count and starts
 * the worker. The window closes itself when the worker completes. An earlier close aborts the
 * processor and is held back until the worker ends, unless the session is ending.
 */
using System;
using System.Linq;
using QuabeNix.Application;
using QuabeNix.RemoteRepair;
using QuabeNix.RemoteRepair.Engine;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;

namespace QuabeNix.RemoteRepair
{
	/// <summary>
	/// Interaction logic for AnalyzeWindow.xaml
	/// </summary>
	[UsedImplicitly]
	internal sealed partial class AnalyzeWindow
	{
		[NotNull]
		private TestProcessor Processor;

		[NotNull]
		private readonly DispatcherTimer Timer = new DispatcherTimer();

		[NotNull]
		private readonly BackgroundWorker Worker = new BackgroundWorker();
		
		public AnalyzeWindow()
		{
			InitializeComponent();

			Worker.DoWork += Worker_DoWork;
			Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

			Timer.Tick += Timer_Tick;
			Timer.Interval = TimeSpan.FromMilliseconds(500);
			
			Timer.Start();
		}

		[UsedImplicitly]
		internal static void Show(Window owner, [NotNull] TestProcessor processor)
		{
			var window = new AnalyzeWindow
			{
				Processor = processor,
				Owner = owner
			};
			
			window.ShowDialog();
		}

		#region Implementation

		private void Timer_Tick(object sender, EventArgs e)
		{
			// Recounted on every tick on the UI thread. Null entries are skipped, so the value
			// never exceeds the Maximum set from the array length.
			ProgressBar.Value = Processor.GetTests().Count(item => item != null && item.Finished);
		}

		#endregion

		#region Event Handlers

		private void Window_Closed(object sender, EventArgs e)
		{
			Timer.Stop();
			Worker.Dispose();
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (Worker.IsBusy)
			{
				Processor.Abort();

				// The timer stops so the indeterminate bar is not overwritten by later counts.
				Timer.Stop();

				RunningLabel.Content = "Aborting...";
				ProgressBar.IsIndeterminate = true;

				// Cancelling keeps the window open until Worker_RunWorkerCompleted calls Close
				// again, which then passes because the worker is no longer busy. During session
				// end the close goes ahead at once.
				e.Cancel = !FrameworkApplication.Current.IsSessionEnding;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			ProgressBar.Maximum = Processor.GetTests().Length;
			Worker.RunWorkerAsync();
		}

		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			Processor.Run();
		}

		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			Close();
		}

		#endregion
	}
}

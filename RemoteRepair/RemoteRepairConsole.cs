using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using QuabeNix.Controls;
using QuabeNix.RemoteRepair.Engine;
using Microsoft.Win32;

namespace QuabeNix.RemoteRepair
{
    internal sealed class RepairConsoleProgram
    {
        [STAThread]
        public static int Main( [NotNull] string[] args )
        {
            // This branch needs exactly two arguments and a case-insensitive switch. Any other
            // shape, such as "-test" with no file name, falls through to the GUI.
            if ( args.Length == 2 && args[ 0 ].AsString().EqualsIgnoreCase( "-test" ) )
                return RunTests( args[ 1 ].AsString() );

            if ( args.Length == 2 && args[ 0 ].AsString().EqualsIgnoreCase( "-repair" ) )
                return RunRepairs( args[ 1 ].AsString() );

            var app = new App();
            app.Run();

            return 0;
        }

        private static int RunRepairs( [NotNull] string fileName )
        {
            try
            {
                // The output file is emptied first, so no lines from an earlier run remain.
                File.WriteAllText( fileName, string.Empty );

                // The processor gets no computer name or credentials, unlike Analyze, which passes
                // App.UserName and App.Password.
                var processor = new TestProcessor( null, null, null );
                processor.Run();

                var repairs = processor.GetRepairs();

                // Every found repair is run before filtering, so the list below holds only those
                // that failed when attempted.
                repairs.ForEach( item => Assert.NotNull( item ).Run() );

                // The count of repairs with an Error becomes the exit code, so 0 means every
                // repair succeeded.
                repairs = repairs.Where( item => item != null && item.Error != null ).ToArray();

                foreach ( var repair in repairs )
                {
                    var text = repair.Error == null ? string.Empty : repair.Error.Message;
                    // Each line is the title, a tab and the error message.
                    File.AppendAllText( fileName, repair.GetTitle() + "\t" + text + "\r\n" );
                }

                return repairs.Length;
            }
            catch ( Exception e )
            {
                // On failure the file is overwritten with the stack trace, and the exception is
                // rethrown.
                File.WriteAllText( fileName, e.GetFullStackTrace() );
                throw;
            }
        }

        private static int RunTests( [NotNull] string fileName )
        {
            try
            {
                File.WriteAllText( fileName, string.Empty );

                var processor = new TestProcessor( null, null, null );
                processor.Run();

                var repairs = processor.GetRepairs();

                foreach ( var repair in repairs )
                {
                    File.AppendAllText( fileName, repair.GetTitle() + "\r\n" );
                }

                // Here the exit code is the number of repairs found, not the number that failed.
                return repairs.Length;
            }
            catch ( Exception e )
            {
                File.WriteAllText( fileName, e.GetFullStackTrace() );
                throw;
            }
        }
    }

    internal sealed partial class ProcessWindow : Window
    {
        [NotNull]
        private readonly Processor _processor;

        [NotNull]
        private readonly DispatcherTimer _timer = new DispatcherTimer();

        [NotNull]
        private readonly BackgroundWorker _worker = new BackgroundWorker();

        public ProcessWindow()
        {
            InitializeComponent();

            _worker.DoWork += Worker_DoWork;
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

            _timer.Tick += Timer_Tick;
            _timer.Interval = TimeSpan.FromMilliseconds( 500 );
        }

        /// <summary>
        /// The worker and timer start at construction, before ShowDialog is called.
        /// </summary>
        private ProcessWindow( [NotNull] Processor processor )
            : this()
        {
            _processor = processor;

            ProgressBar.Maximum = processor.ItemCount;

            _worker.RunWorkerAsync();
            _timer.Start();
        }

        internal static TestProcessor Analyze( Window owner, string computerName )
        {
            var processor = new TestProcessor( computerName, App.UserName, App.Password );

            var window = new ProcessWindow( processor ) { Owner = owner };

            // Any dialog result other than true, such as the user closing the window, gives null.
            if ( !window.ShowDialog().AsBool() )
                return null;

            return processor;
        }

        internal static Repair[] Repair( Window owner, [NotNull] Repair[] repairs )
        {
            var processor = new RepairProcessor( repairs );

            var window = new ProcessWindow( processor ) { Owner = owner };

            if ( !window.ShowDialog().AsBool() )
                return null;

            return processor.GetFailedRepairs();
        }

        private void Timer_Tick( object sender, EventArgs e )
        {
            // This runs on the UI thread, so the worker never touches the progress bar itself.
            ProgressBar.Value = _processor.FinishedCount;
        }

        private void Window_Closed( object sender, EventArgs e )
        {
            _timer.Stop();
            _worker.Dispose();
        }

        private void Window_Closing( object sender, CancelEventArgs e )
        {
            // Any close, including one in the middle of a run, aborts the processor.
            _processor.Abort();
        }

        private void Worker_DoWork( object sender, DoWorkEventArgs e )
        {
            var startTime = DateTime.Now;

            _processor.Run();

            // The run is padded to at least 1500 ms. A 400 ms run sleeps 1100 ms, and a 2000 ms
            // run gives a negative delay and no sleep.
            var delay = TimeSpan.FromMilliseconds( 1500 - startTime.Elapsed().TotalMilliseconds );

            if ( delay.TotalMilliseconds > 0 )
                Thread.Sleep( delay );
        }

        private void Worker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            // The window is closed with a true result only while it is still loaded.
            if ( IsLoaded )
                this.Close( true );
        }
    }
}

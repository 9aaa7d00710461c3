namespace QuabeNix.Application
{
    using System.Windows;

    /// <summary>
    /// The base of the programs' WPF applications; it knows when Windows is ending the session.
    /// </summary>
    public class FrameworkApplication : System.Windows.Application
    {
        [NotNull]
        public static new FrameworkApplication Current
        {
            get { return (FrameworkApplication)System.Windows.Application.Current; }
        }

        public bool IsSessionEnding { get; private set; }

        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            IsSessionEnding = true;
            base.OnSessionEnding(e);
        }
    }
}

namespace QuabeNix.QA
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// A command of the QA automation host. It runs on the host's thread and reaches the windows through Invoke.
    /// </summary>
    public abstract class QAConsoleCommand
    {
        /// <summary>
        /// What the command reports to the caller.
        /// </summary>
        [CanBeNull]
        public object Result { get; set; }

        public void DoExecute()
        {
            Execute();
        }

        protected abstract void Execute();

        /// <summary>
        /// Runs the action on the UI thread and waits for it.
        /// </summary>
        protected void Invoke([NotNull] Action action)
        {
            ViewModelThreads.Invoke(action);
        }

        protected T Invoke<T>([NotNull] Func<T> function)
        {
            return ViewModelThreads.Invoke(function);
        }

        protected void Invoke<T>([NotNull] Action<T> action, T argument)
        {
            Invoke(() => action(argument));
        }

        /// <summary>
        /// Has the commands ask again whether they can execute, and waits until the UI thread has done the work queued before.
        /// </summary>
        protected void InvalidateAndWaitForDispatcher()
        {
            ViewModelThreads.UpdateCommands();
            Application.Current.Dispatcher.Invoke(() => { }, DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// The object that the function finds, asked again until it finds one (a control not found yet counts as none);
        /// fails with the message after the seconds.
        /// </summary>
        [NotNull]
        protected T WaitForObject<T>([NotNull] Func<T> find, [NotNull] string message, int seconds = 30)
            where T : class
        {
            var start = DateTime.Now;
            while (true)
            {
                try
                {
                    var result = find();
                    if (result != null)
                    {
                        return result;
                    }
                }
                catch (InvalidOperationException)
                {
                }

                if (start.Elapsed().TotalSeconds >= seconds)
                {
                    throw new TimeoutException(message);
                }

                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The control of the type that comes at the index among the open windows and their contents.
        /// </summary>
        [NotNull]
        protected T FindControl<T>(int index)
            where T : DependencyObject
        {
            return Invoke(() => Application.Current.Windows.OfType<Window>().SelectMany(SelfAndDescendants).OfType<T>().ElementAtOrDefault(index))
                   ?? throw new InvalidOperationException("Cannot find " + typeof(T).Name + " " + index);
        }

        [NotNull]
        private static IEnumerable<DependencyObject> SelfAndDescendants([NotNull] DependencyObject element)
        {
            yield return element;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                foreach (var descendant in SelfAndDescendants(VisualTreeHelper.GetChild(element, i)))
                {
                    yield return descendant;
                }
            }
        }
    }
}

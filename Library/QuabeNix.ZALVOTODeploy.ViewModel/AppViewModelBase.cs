namespace QuabeNix.ZALVOTODeploy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A window that can hold unsaved edits: it counts them by kind when the console asks before closing.
    /// </summary>
    public interface IUnsavedWindow
    {
        void GetUnsavedWindows([CanBeNull] object sender, [NotNull] Dictionary<string, int> arg);
    }

    /// <summary>
    /// What the console's windows register with.
    /// </summary>
    public sealed class AppViewModelBase
    {
        private readonly List<WeakReference<IUnsavedWindow>> _unsavedWindows = new List<WeakReference<IUnsavedWindow>>();

        [NotNull]
        public static AppViewModelBase Current { get; } = new AppViewModelBase();

        public void RegisterForUnsavedWindows([NotNull] IUnsavedWindow window)
        {
            _unsavedWindows.Add(new WeakReference<IUnsavedWindow>(window));
        }

        /// <summary>
        /// The unsaved edits of the open windows, by kind.
        /// </summary>
        [NotNull]
        public Dictionary<string, int> GetUnsavedWindows()
        {
            var unsaved = new Dictionary<string, int>();
            foreach (var reference in _unsavedWindows)
            {
                if (reference.TryGetTarget(out var window))
                {
                    window.GetUnsavedWindows(this, unsaved);
                }
            }

            return unsaved;
        }
    }
}

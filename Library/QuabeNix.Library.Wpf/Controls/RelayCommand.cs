namespace QuabeNix.Controls
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command that runs an action on its parameter, when a test of the parameter allows it.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        [NotNull]
        private readonly Action<T> _execute;

        [CanBeNull]
        private readonly Func<T, bool> _canExecute;

        public RelayCommand([NotNull] Action<T> execute, [CanBeNull] Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => (parameter is T || parameter == null && default(T) == null) && (_canExecute?.Invoke((T)parameter) ?? true);

        public void Execute(object parameter) => _execute((T)parameter);
    }

    /// <summary>
    /// A command that runs an action, when a test allows it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        [NotNull]
        private readonly Action _execute;

        [CanBeNull]
        private readonly Func<bool> _canExecute;

        public RelayCommand([NotNull] Action execute, [CanBeNull] Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;

        public void Execute(object parameter) => _execute();
    }
}

namespace QuabeNix
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A view-model's command: an action that a link or a button runs.
    /// </summary>
    public sealed class ViewModelCommand : ICommand
    {
        [NotNull]
        private readonly Action _execute;

        public ViewModelCommand([NotNull] Action execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter = null) => _execute();
    }
}

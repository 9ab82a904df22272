/*
 * Runs a synchronous delegate as an ICommand; CanExecute asks the optional predicate, and bound
 * controls query it again only when OnCanExecuteChanged raises the event.
 */
using System;
using System.Windows.Input;

namespace EvriTra.Wpf.Extensions.Base
{
    /// <summary>
    /// Command running a delegate; CanExecuteChanged is raised by OnCanExecuteChanged.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// Virtual so that RelayCommandWithRS can route subscriptions elsewhere.
        /// </summary>
        public virtual event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // With no predicate, the command is always enabled.
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public virtual void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

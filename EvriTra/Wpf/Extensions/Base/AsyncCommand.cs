/*
 * Wraps an asynchronous delegate as an ICommand that turns itself off while its task runs.
 * ExecuteAsync sets _isExecuting and raises CanExecuteChanged so bound controls ask CanExecute
 * again. It then awaits the delegate, clears the flag and raises the event once more. Execute only
 * forwards to ExecuteAsync.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace EvriTra.Wpf.Extensions.Base
{
    /// <summary>
    /// Command running an asynchronous delegate; it cannot run again until the running task ends.
    /// </summary>
    public class AsyncCommand : ICommand
    {
        private readonly Func<object, Task> _execute;
        private readonly Func<object, bool> _canExecute;
        /// <summary>
        /// Set at the start of ExecuteAsync and cleared when the delegate's task ends; CanExecute
        /// returns false while it is set.
        /// </summary>
        private bool _isExecuting;

        public AsyncCommand(Func<object, Task> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return !_isExecuting && (_canExecute == null || _canExecute(parameter));
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public async Task ExecuteAsync(object parameter)
        {
            // The check is repeated here because Execute can be called without a CanExecute call
            // first, so a second call during a run returns at once.
            if (!CanExecute(parameter))
            {
                return;
            }
            _isExecuting = true;
            OnCanExecuteChanged();
            try
            {
                await _execute(parameter);
            }
            finally
            {
                // Cleared in finally, so the command is enabled again even when the task throws.
                _isExecuting = false;
                OnCanExecuteChanged();
            }
        }

        public void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

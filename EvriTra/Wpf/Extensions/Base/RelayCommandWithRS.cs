/*
 * Registers each CanExecuteChanged handler both on a private event and on
 * CommandManager.RequerySuggested, so CanExecute is asked again on WPF's own requeries as well as
 * on explicit calls.
 */
using System;
using System.Windows.Input;

namespace EvriTra.Wpf.Extensions.Base
{
    /// <summary>
    /// RelayCommand whose CanExecute is also re-queried whenever WPF's CommandManager suggests it.
    /// </summary>
    public class RelayCommandWithRS : RelayCommand
    {
        public RelayCommandWithRS(Action<object> execute, Func<object, bool> canExecute = null) : base(execute, canExecute)
        {
        }

        /// <summary>
        /// Holds the handlers for OnCanExecuteChanged, because the overridden event bypasses the
        /// base one.
        /// </summary>
        private event EventHandler OwnCanExecuteChanged;

        public override event EventHandler CanExecuteChanged
        {
            add
            {
                OwnCanExecuteChanged += value;
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                OwnCanExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        /// Raises only this command's handlers, not a requery of every command.
        /// </summary>
        public override void OnCanExecuteChanged()
        {
            OwnCanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

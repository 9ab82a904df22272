using System;
using System.Windows.Input;

namespace EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels
{
    /// <summary>
    /// A command that can always run; each command says what it does in Execute.
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);

        protected void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

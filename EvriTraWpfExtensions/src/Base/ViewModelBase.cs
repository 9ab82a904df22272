using System;

namespace EvriTra.Wpf.Extensions.Base
{
    /// <summary>
    /// Base of the view models: property change notification, the Loaded hook of its view and
    /// the Close request its view listens to (true for OK, false for Cancel).
    /// </summary>
    public class ViewModelBase : BindableBase
    {
        public event Action<bool> Close;

        /// <summary>
        /// Called by the view once it is loaded.
        /// </summary>
        public virtual void ViewLoaded()
        {
        }

        /// <summary>
        /// Asked by the view before it closes; false keeps it open.
        /// </summary>
        public virtual bool CanClose(object parameter)
        {
            return true;
        }

        public void CloseView(bool result)
        {
            Close?.Invoke(result);
        }

        public void CloseView()
        {
            CloseView(false);
        }
    }
}

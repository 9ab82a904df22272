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

        private Enums.UiState _uiStatus;

        /// <summary>
        /// Whether the view shows its content.
        /// </summary>
        public Enums.UiState UiStatus
        {
            get => _uiStatus;
            set => SetProperty(ref _uiStatus, value);
        }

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

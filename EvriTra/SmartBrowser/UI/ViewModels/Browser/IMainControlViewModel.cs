using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// IMainControlViewModel
    /// </summary>
    public class IMainControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IMainControlViewModel()
        {
        }
    }
}

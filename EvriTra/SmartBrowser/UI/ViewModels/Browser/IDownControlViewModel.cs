using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// IDownControlViewModel
    /// </summary>
    public class IDownControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IDownControlViewModel()
        {
        }
    }
}

using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// ILeftPanelViewModel
    /// </summary>
    public class ILeftPanelViewModel : ViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ILeftPanelViewModel()
        {
        }
    }
}

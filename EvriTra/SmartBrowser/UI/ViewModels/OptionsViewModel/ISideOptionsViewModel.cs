/*
 * Common base for side option panels, adding an overridable close handler that does nothing by
 * default.
 */
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	public  class ISideOptionsViewModel:ViewModelBase,IClosableSideOptions
	{
		public virtual void ExecuteCloseCommand(object obj)
		{ 
		}
	}
}

/*
 * Adds nothing to ViewModelBase; navigation view models such as the library-selection view derive
 * from it.
 */
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	public  class INavigationViewModel : ViewModelBase
	{
	}
}

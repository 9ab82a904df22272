/*
 * Side panel for library access control. It keeps the shared options view model for binding, and
 * its only command, close, publishes BackToMainEvent so the options view returns to its main page.
 */
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	/// <summary>
	/// Bindings reach library data through OptionsMainVm rather than through properties of this
	/// class.
	/// </summary>
	public  class LibraryAccessControlViewModel : ISideOptionsViewModel
	{
		#region Local Variables

		private OptionsMainViewModel _optionsMainVm;
		private IEventAggregator _eventAggregator;

		#endregion

		#region Public Childs

		#region General

		public OptionsMainViewModel OptionsMainVm
		{
			get => _optionsMainVm;
			set => SetProperty(ref _optionsMainVm, value);
		}
		#endregion

		#region Commands  
		public RelayCommand CloseCommand { get; private set; }
		#endregion

		#endregion

		#region Constructor
		public LibraryAccessControlViewModel(OptionsMainViewModel optionsMainVM,
			IEventAggregator eventAggregator)
		{
			_optionsMainVm = optionsMainVM;
			_eventAggregator = eventAggregator;
			CloseCommand = new RelayCommand(ExecuteCloseCommand);
		}

		#region CloseComamnd
		private void ExecuteCloseCommand(object obj)
		{
			_eventAggregator.GetEvent<BackToMainEvent>().Publish();
		}
		#endregion
		#endregion
	}
}

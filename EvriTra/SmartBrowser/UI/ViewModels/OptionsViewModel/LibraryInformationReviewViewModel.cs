/*
 * Library information review side panel that exposes the shared options view model and an
 * IsEnabledMode flag for binding. Its close command publishes BackToMainEvent to go back to the
 * main options view.
 */
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	public  class LibraryInformationReviewViewModel : ISideOptionsViewModel
	{
		#region Local Variables
		private OptionsMainViewModel _optionsMainVm;
		private IEventAggregator _eventAggregator;
		private bool _isEnabledMode = true;
		#endregion

		#region Public Childs
		#region General
		public OptionsMainViewModel OptionsMainVm
		{
			get => _optionsMainVm;
			set => SetProperty(ref _optionsMainVm, value);
		}

		public bool IsEnabledMode
		{
			get => _isEnabledMode;
			set => SetProperty(ref _isEnabledMode, value);
		}
		#endregion

		#region Commands  
		public RelayCommand CloseCommand { get; private set; }
		#endregion

		#endregion

		#region Constructor
		/// <summary>
		/// When isEnabledMode is omitted it defaults to true. It is assigned through the property
		/// so change notification is raised.
		/// </summary>
		public LibraryInformationReviewViewModel(OptionsMainViewModel optionsMainVm, IEventAggregator eventAggregator, bool isEnabledMode = true)
		{
			_optionsMainVm = optionsMainVm;
			_eventAggregator = eventAggregator;
			IsEnabledMode = isEnabledMode;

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

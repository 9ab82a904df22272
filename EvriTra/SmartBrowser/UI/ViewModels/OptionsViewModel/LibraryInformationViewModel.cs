/*
 * Library information side panel that switches between normal and edit states. The switch uses its
 * own IsEnabledMode and the shared LibraryNameEnabledMode flag on the options view model. Edit
 * mode clears IsEnabledMode and allows name editing only for non-cloud libraries. Apply and close
 * both restore IsEnabledMode and name editing to true. Apply also saves the active library's
 * information in the Edit form state.
 */
using System.ComponentModel;
using System.Windows;
using EvriTra.Repository.Repositories;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	public  class LibraryInformationViewModel : ISideOptionsViewModel, INotifyPropertyChanged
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

		public RelayCommand EditModeCommand { get; private set; }

		public RelayCommand ApplyCommand { get; private set; }
		#endregion

		#endregion

		#region Constructor
		public LibraryInformationViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator, bool isEnabledMode = true)
		{
			_optionsMainVm = optionsMainVM;
			_eventAggregator = eventAggregator;
			IsEnabledMode = isEnabledMode;

			CloseCommand = new RelayCommand(ExecuteCloseCommand);
			EditModeCommand = new RelayCommand(ExecuteEditModeCommand);
			ApplyCommand = new RelayCommand(ExecuteApplyCommand);
		} 
		#endregion

		#region CloseComamnd
		private void ExecuteCloseCommand(object obj)
		{
			_eventAggregator.GetEvent<BackToMainEvent>().Publish();
			// Writes the field directly, so unlike apply no change notification is raised for
			// IsEnabledMode here.
			_isEnabledMode = true;
			_optionsMainVm.LibraryNameEnabledMode = true;
		}
		#endregion

		#region EditModeCommand
		private void ExecuteEditModeCommand(object obj)
		{
			// Set to true first and then overridden for cloud libraries, so the library name field
			// is editable only for local and network libraries.
			_optionsMainVm.LibraryNameEnabledMode = true;
			if (_optionsMainVm.IsCloud)
			{
				_optionsMainVm.LibraryNameEnabledMode = false;
			}
			IsEnabledMode = false;
			OnPropertyChanged(nameof(ExecuteEditModeCommand));
		}
		#endregion

		#region ApplyCommand
		private void ExecuteApplyCommand(object obj)
		{
			// Restores both flags before saving, so the panel leaves edit mode even if the save
			// does not change anything visible.
			IsEnabledMode = true;
			_optionsMainVm.LibraryNameEnabledMode = true;

			// Same save call and arguments as the edit-info panel, but without its cloud name
			// checks.
			_optionsMainVm.SaveLibraryInformation(new XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation, Global.FormState.Edit, AccessType.Library));
			OnPropertyChanged(nameof(ExecuteApplyCommand));
		}
		#endregion
	}
}

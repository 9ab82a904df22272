/*
 * Backs the edit-library-information side panel and works on data held by the shared
 * OptionsMainViewModel. Apply first validates cloud libraries: the name must be non-empty and must
 * not clash with another bucket in the same workspace. It then saves through
 * SaveLibraryInformation in the Edit form state. Picture selection writes the chosen image path
 * into both the library information object and its view model. Close publishes BackToMainEvent.
 */
using System.Linq;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.Repository.Repositories;
using EvriTra.SmartBrowser.Common.Cloud.Utilities;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	public  class EditLibraryInfoViewModel : ISideOptionsViewModel
	{
		#region Private Fields
		private OptionsMainViewModel _optionsMainVm;
		private IMessageDialogService _messageService;
		private IEventAggregator _eventAggregator;
		#endregion

		#region Public Childs
		#region General

		public OptionsMainViewModel OptionsMainVm
		{
			get => _optionsMainVm;
			set => SetProperty(ref _optionsMainVm, value);
		}

		public IMessageDialogService MessageService
		{
			get => _messageService;
			set => SetProperty(ref _messageService, value);
		}
		#endregion

		#region Commands  
		public RelayCommand CloseCommand { get; private set; }

		public RelayCommand ApplyCommand { get; private set; }

		public RelayCommand PictureSelectionCommand { get; private set; }
		#endregion

		#endregion

		#region Constructor
		public EditLibraryInfoViewModel(OptionsMainViewModel optionsMainVM,
			IEventAggregator eventAggregator, IMessageDialogService messageService)
		{
			_optionsMainVm = optionsMainVM;
			_messageService = messageService;
			_eventAggregator = eventAggregator;
			CloseCommand = new RelayCommand(ExecuteCloseCommand);
			ApplyCommand = new RelayCommand(ExecuteApplyCommand);
			PictureSelectionCommand = new RelayCommand(ExecutePictureSelectionCommand);
		} 
		#endregion

		#region CloseComamnd
		private void ExecuteCloseCommand(object obj)
		{
			_eventAggregator.GetEvent<BackToMainEvent>().Publish();
		}
		#endregion

		#region ApplyCommand
		private void ExecuteApplyCommand(object obj)
		{
			// Both validations apply only to cloud libraries; local and network libraries go
			// straight to saving.
			if (_optionsMainVm.IsCloud && string.IsNullOrEmpty(_optionsMainVm.LibraryInformationVm.StorageName))
			{
				_messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("labelLibraryNameCannotBeEmpty"));
				return;
			}

			// Rejects a rename onto an existing bucket name in the active workspace, but lets a
			// library keep its current name even though its own bucket matches. For example,
			// renaming "Doors" to "Windows" when "Windows" exists is refused, while leaving it as
			// "Doors" passes.
			if (_optionsMainVm.IsCloud && BucketUtility.GetBucketsByName(_optionsMainVm.LibraryInformationVm.StorageName, _optionsMainVm.ActiveLibraryLocation.WorkspaceId).Count() > 0 && _optionsMainVm.ActiveLibraryLocation.StorageName != _optionsMainVm.LibraryInformationVm.StorageName)
			{
				_messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("labelLibraryNameAlreadyExists"));
				return;
			}

			// Saves against the active library's storage location with the Edit form state and
			// Library access type.
			_optionsMainVm.SaveLibraryInformation(new XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation, Global.FormState.Edit, AccessType.Library));
			// Raises change notification under the method's name rather than a property name.
			OnPropertyChanged(nameof(ExecuteApplyCommand));
		}
		#endregion

		#region PictureSelectionCommand
		/// <summary>
		/// Executes the PictureSelection Command.
		/// </summary>
		private void ExecutePictureSelectionCommand(object obj)
		{
			var openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Multiselect = false;
			// One file only, limited to .jpg and .png extensions.
			openFileDialog.Filter = "Image files |*.jpg;*.png";
			var result = openFileDialog.ShowDialog();
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				// Both copies are set so the stored library information and the bound view model
				// show the same image path.
				_optionsMainVm.LibInformation.Image = openFileDialog.FileName;
				_optionsMainVm.LibraryInformationVm.Image = openFileDialog.FileName;
			}
		}
		#endregion
	}
}

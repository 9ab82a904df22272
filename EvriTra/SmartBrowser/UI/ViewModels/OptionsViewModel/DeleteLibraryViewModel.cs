/*
 * Drives the delete-library side panel, where four checkbox flags choose which library data to
 * remove. The delete command walks those flags in a fixed order: main XML, modification files,
 * PNG, then DWF. Each step asks its own yes/no question before acting. The XML file is removed
 * here with File.Delete. Modification, PNG and DWF removal is handed to a LibraryDeleteController
 * built in the constructor from the same dialog service, selection and saved-jobs objects. Close
 * publishes BackToMainEvent to return to the main options view.
 */
using System.IO;
using System.Windows;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.Repository.Repositories;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.DAL.LibraryDeleter.DeleteController;
using EvriTra.SmartBrowser.DAL.LibraryDeleter.Interface;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Wpf.Extensions.Base;
using Microsoft.Win32;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	public  class DeleteLibraryViewModel : ISideOptionsViewModel
	{
		#region Private Fields
		private IMessageDialogService _messageService;
		private bool _deleteMainXML;
		private bool _deleteModification;
		private bool _deletePNG;
		private bool _deleteDWF;
		/// <summary>
		/// Not a delete step of its own; its value is passed as an option to the controller's
		/// modification, PNG and DWF calls.
		/// </summary>
		private bool _deleteAllElements;
		private OptionsMainViewModel _optionsMainVm;
		private IEventAggregator _eventAggregator;
		private SelectItemVM _selectItemVm;
		private SavedJobsData _savedJobsData;
		private ILibraryDeleteController _libraryDeleteController;
		private int _allCount;
		private int _successCount;
		/// <summary>
		/// Starts true and is set to false by the constructor only when the options view model
		/// reports the Free browser type, so bound controls can be disabled for that type.
		/// </summary>
		private bool _eabledOnFree = true;
		#endregion

		#region Public Childs

		#region General  

		public bool DeleteMainXML
		{
			get => _deleteMainXML;
			set => SetProperty(ref _deleteMainXML, value);
		}

		public bool DeleteModification
		{
			get => _deleteModification;
			set => SetProperty(ref _deleteModification, value);
		}

		public bool DeletePNG
		{
			get => _deletePNG;
			set => SetProperty(ref _deletePNG, value);
		}

		public bool DeleteDWF
		{
			get => _deleteDWF;
			set => SetProperty(ref _deleteDWF, value);
		}

		public bool DeleteAllElements
		{
			get => _deleteAllElements;
			set => SetProperty(ref _deleteAllElements, value);
		}

		public OptionsMainViewModel OptionsMainVm
		{
			get => _optionsMainVm;
			set => SetProperty(ref _optionsMainVm, value);
		}

		public SelectItemVM SelectItemVm
		{
			get => _selectItemVm;
			set => SetProperty(ref _selectItemVm, value);
		}

		public SavedJobsData SavedJobsData
		{
			get => _savedJobsData;
			set => SetProperty(ref _savedJobsData, value);
		}

		public bool EabledOnFree
		{
			get => _eabledOnFree;
			set => SetProperty(ref _eabledOnFree, value);
		} 
		#endregion

		#region Commands  
		public RelayCommand CloseCommand { get; private set; }

		public RelayCommand DeleteCommand { get; private set; }
		#endregion

		#endregion

		#region Constructor  
		public DeleteLibraryViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator,
			IMessageDialogService messageService, SelectItemVM selectItemVm, SavedJobsData savedJobsData)
		{
			_optionsMainVm = optionsMainVM;
			_eventAggregator = eventAggregator;
			_messageService = messageService;
			_selectItemVm = selectItemVm;
			_savedJobsData = savedJobsData;
			// The controller gets the same message service, selection view model and saved-jobs
			// data as this view model, so its own prompts and state match this panel's.
			_libraryDeleteController = new LibraryDeleteController(messageService, selectItemVm, savedJobsData);
			if (_optionsMainVm.BrowserType == SmartBrowserType.Free)
			{
				EabledOnFree = false;
			}

			CloseCommand = new RelayCommand(ExecuteCloseCommand);
			DeleteCommand = new RelayCommand(ExecuteDeleteCommand);
		}
		#endregion

		#region CloseCommand  
		private void ExecuteCloseCommand(object obj)
		{
			_eventAggregator.GetEvent<BackToMainEvent>().Publish();
		}
		#endregion

		#region DeleteCommand  
		private void ExecuteDeleteCommand(object obj)
		{
			// Built once per run even when DeleteMainXML is false; for example, location "C:\Libs"
			// and name "Doors" give "C:\Libs\Doors.xml".
			var filePath = Path.Combine(OptionsMainVm.StorageLibraryLocationText, OptionsMainVm.StorageLibraryNameText + ".xml");
			// The four blocks are independent, so several flags can be set at once and each gets
			// its own confirmation in this order.
			if (DeleteMainXML)
			{
				if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
						string.Format(SmartBrowserMui.GetString("messageAreYouSureWantToDeleteXmlFilePermanently"), OptionsMainVm.StorageLibraryNameText + ".xml")) == MessageDialogResult.Yes)
				{
					File.Delete(filePath);
					_messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
						string.Format(SmartBrowserMui.GetString("messageSuccessfullyDeletedLibrary"), OptionsMainVm.StorageLibraryNameText));
					// The bucket list refresh is only published after a confirmed XML deletion;
					// declining skips it.
					_eventAggregator.GetEvent<EvriTra.SmartBrowser.Common.Cloud.Events.BucketsListViewEvent>().Publish();
				}

				// Cleared whether the user answered Yes or No, so the next run does not repeat
				// this step unless the box is ticked again.
				DeleteMainXML = false;
			}

			if (DeleteModification)
			{
				if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
						string.Format(SmartBrowserMui.GetString("messageAreYouSureWantToDeleteAllLibraryModificationFiles"), OptionsMainVm.StorageLibraryNameText)) == MessageDialogResult.Yes)
				{
					_libraryDeleteController.DeleteModificationFiles(OptionsMainVm.StorageLibraryNameText, DeleteAllElements);
				}

				DeleteModification = false;
			}

			if (DeletePNG)
			{
				if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
						SmartBrowserMui.GetString("messageAreYouSureToDeleteAllPNGFileFromPath")) == MessageDialogResult.Yes)
				{
					// The null-conditional chain means a missing family list view model,
					// repository or library passes null to the controller instead of throwing
					// here.
					_libraryDeleteController.DeletePNGFiles(OptionsMainVm.ExtraFilesLocationText, DeleteAllElements, OptionsMainVm.FamilyListViewModel?.LibraryRepositoryVm?.Lib?.Family);
				}

				_successCount = 0;
				DeletePNG = false;
			}

			if (DeleteDWF)
			{
				if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),
						SmartBrowserMui.GetString("messageAreYouSureToDeleteAllDWFFileFromPath")) == MessageDialogResult.Yes)
				{
					_libraryDeleteController.DeleteDWFFiles(OptionsMainVm.ExtraFilesLocationText, DeleteAllElements, OptionsMainVm.FamilyListViewModel?.LibraryRepositoryVm?.Lib?.Family);
				}
				_successCount = 0;
				// As with the other steps, the flag is reset even when the user declines.
				DeleteDWF = false;
			}
		}

		#endregion
	}
}

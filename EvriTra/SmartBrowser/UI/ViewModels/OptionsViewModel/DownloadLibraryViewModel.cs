/*
 * Backs the download-library side panel, which holds a default download path chosen through a
 * WinForms folder browser. It also holds a visibility value for a location-exists warning. Its
 * close command publishes BackToMainEvent to return to the main options view.
 */
using System.Windows;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	public  class DownloadLibraryViewModel : ISideOptionsViewModel
	{
		#region Local Variables
		private string _defaultDownloadPath;
		private OptionsMainViewModel _optionsMainVm;
		private IEventAggregator _eventAggregator;
		/// <summary>
		/// Starts collapsed; this class itself never changes it, so only outside code or bindings
		/// show the warning.
		/// </summary>
		private Visibility _locationExistValidationVisibility = Visibility.Collapsed;
		#endregion

		#region Public Childs
		#region General
		public Visibility LocationExistValidationVisibility
		{
			get => _locationExistValidationVisibility;
			set => SetProperty(ref _locationExistValidationVisibility, value);
		}

		public string DefaultDownloadPath
		{
			get => _defaultDownloadPath;
			set => SetProperty(ref _defaultDownloadPath, value);
		}

		public OptionsMainViewModel OptionsMainVm
		{
			get => _optionsMainVm;
			set => SetProperty(ref _optionsMainVm, value);
		}
		#endregion

		#region Commands  
		public RelayCommand CloseCommand { get; private set; }

		public RelayCommand BrowseDefaultDownloadPathCommand { get; private set; }
		#endregion

		#endregion

		#region Constructor 
		public DownloadLibraryViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
		{
			_optionsMainVm = optionsMainVM;
			_eventAggregator = eventAggregator;
			CloseCommand = new RelayCommand(ExecuteCloseCommand);
			BrowseDefaultDownloadPathCommand = new RelayCommand(ExecuteBrowseDefaultDownloadPathCommand);
		}
		#endregion

		#region CloseComamnd
		private void ExecuteCloseCommand(object obj)
		{
			_eventAggregator.GetEvent<BackToMainEvent>().Publish();
		}
		#endregion

		#region BrowseDefaultDownloadPathCommand
		private void ExecuteBrowseDefaultDownloadPathCommand(object obj)
		{
			var fbd = new System.Windows.Forms.FolderBrowserDialog();
			var result = fbd.ShowDialog();
			// Only an OK result updates the path; cancelling keeps the previous value. Going
			// through the property raises change notification, so the bound text field refreshes.
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				DefaultDownloadPath = fbd.SelectedPath;
			}
		}
		#endregion
	}
}

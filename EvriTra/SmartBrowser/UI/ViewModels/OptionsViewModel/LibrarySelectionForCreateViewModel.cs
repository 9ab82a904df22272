/*
 * Lets the user choose where a new library will be created: local drive, network or cloud. Each
 * choice sets the three IsLocal, IsNetwork and IsCloud flags on the shared options view model so
 * exactly one is true. It also toggles the visibility of the path, sharing, PNG, DWF and workspace
 * sections. It then points SideOptionsVm at the view model returned by
 * CreateNewLibViewModel.GetInstance. The constructor preselects the local option and sets the
 * option labels.
 */
using System.Windows;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	public  class LibrarySelectionForCreateViewModel : INavigationViewModel
	{
		#region Local Variables
		private OptionsMainViewModel _optionsMainVm;
		#endregion

		#region Public Childs
		#region General
		public OptionsMainViewModel OptionsMainVM
		{
			get => _optionsMainVm;
			set => SetProperty(ref _optionsMainVm, value);
		}
		#endregion

		#region Commands  
		public RelayCommand LocalButtonCommand { get; private set; }

		public RelayCommand NetworkButtonCommand { get; private set; }

		public RelayCommand CloudButtonCommand { get; private set; }
		#endregion

		#endregion

		#region Constructor
		public LibrarySelectionForCreateViewModel(OptionsMainViewModel optionsMainVM)
		{
			_optionsMainVm = optionsMainVM;
			LocalButtonCommand = new RelayCommand(ExecuteLocalButtonCommand);
			NetworkButtonCommand = new RelayCommand(ExecuteNetworkButtonCommand);
			CloudButtonCommand = new RelayCommand(ExecuteCloudButtonCommand);
			// Runs before the labels are set, making local the default selection and putting the
			// create-library panel in place at once.
			ExecuteLocalButtonCommand(null);
			_optionsMainVm.LibrarySelectionContent = SmartBrowserMui.GetString("labelCreateOnLocalDrive");
			_optionsMainVm.CloudLibrarySelectionContent = SmartBrowserMui.GetString("labelCreateInCloud", "Create library in cloud");
			// The cloud option stays hidden only for the Nortazo browser type; every other type
			// shows it.
			_optionsMainVm.HiddenCloudSelection = true;
			if (_optionsMainVm.BrowserType != SmartBrowserType.Nortazo)
			{
				_optionsMainVm.HiddenCloudSelection = false;
			}
		}


		#region LocalButtonCommand
		/// <summary>
		/// Local shows path, PNG and DWF sections, hides sharing and workspace, and collapses the
		/// library-exists warning.
		/// </summary>
		private void ExecuteLocalButtonCommand(object obj)
		{
			_optionsMainVm.IsLocal = true;
			_optionsMainVm.IsNetwork = false;
			_optionsMainVm.IsCloud = false;
			_optionsMainVm.LocationPathSelectionVisibility = Visibility.Visible;
			_optionsMainVm.LibraryExistValidationVisibility = Visibility.Collapsed;
			_optionsMainVm.SharingNetworkLibVisibility = Visibility.Collapsed;
			_optionsMainVm.PngLocationPathSelectionVisibility = Visibility.Visible;
			_optionsMainVm.DwfCreationVisibility = Visibility.Visible;
			_optionsMainVm.WorkspaceSelectionVisibility = Visibility.Collapsed;
			_optionsMainVm.SideOptionsVm = CreateNewLibViewModel.GetInstance(_optionsMainVm, _optionsMainVm.EventAggregator);
		}
		#endregion

		#region NetworkButtonCommand
		/// <summary>
		/// Same as local except the sharing section is shown; LibraryExistValidationVisibility is
		/// left at whatever value it already had.
		/// </summary>
		private void ExecuteNetworkButtonCommand(object obj)
		{
			_optionsMainVm.IsLocal = false;
			_optionsMainVm.IsNetwork = true;
			_optionsMainVm.IsCloud = false;
			_optionsMainVm.LocationPathSelectionVisibility = Visibility.Visible;
			_optionsMainVm.SharingNetworkLibVisibility = Visibility.Visible;
			_optionsMainVm.PngLocationPathSelectionVisibility = Visibility.Visible;
			_optionsMainVm.DwfCreationVisibility = Visibility.Visible;
			_optionsMainVm.WorkspaceSelectionVisibility = Visibility.Collapsed;
			_optionsMainVm.SideOptionsVm = CreateNewLibViewModel.GetInstance(_optionsMainVm, _optionsMainVm.EventAggregator);

		}
		#endregion

		#region CloudButtonCommand
		/// <summary>
		/// Cloud hides the path and DWF sections and shows workspace selection instead, while the
		/// PNG location section stays visible.
		/// </summary>
		private void ExecuteCloudButtonCommand(object obj)
		{
			_optionsMainVm.IsLocal = false;
			_optionsMainVm.IsNetwork = false;
			_optionsMainVm.IsCloud = true;
			_optionsMainVm.LocationPathSelectionVisibility = Visibility.Collapsed;
			_optionsMainVm.SharingNetworkLibVisibility = Visibility.Collapsed;
			_optionsMainVm.PngLocationPathSelectionVisibility = Visibility.Visible;
			_optionsMainVm.DwfCreationVisibility = Visibility.Collapsed;
			_optionsMainVm.WorkspaceSelectionVisibility = Visibility.Visible;
			_optionsMainVm.SideOptionsVm = CreateNewLibViewModel.GetInstance(_optionsMainVm, _optionsMainVm.EventAggregator);

		}
		#endregion

		#endregion
	}
}

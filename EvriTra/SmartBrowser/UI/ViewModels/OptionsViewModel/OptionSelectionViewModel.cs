/*
 * Drives the top-level options menu, where the user chooses to create a library, connect an
 * existing one, manage or synchronize the selected one, or view its information. Each command
 * rewrites shared state on the OptionsMainViewModel: its State, NavigationVm, SideOptionsVm and
 * WindowContentText. Most commands also clear the form fields and validation indicators so the
 * next wizard step starts empty. Sub-text getters build their text on every read from a localized
 * template filled with the current product name. Three entries are collapsed for the
 * OneClickDownloader browser type.
 */
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.UI.Common.Enums;
using EvriTra.Wpf.Extensions.Base;
using System;
using System.Windows;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    /// <summary>
    /// Mostrar la selección de opciones primaria
    /// </summary>
    public class OptionSelectionViewModel : ISideOptionsViewModel
    {
        #region Private fields
        private OptionsMainViewModel _optionsMainVm;
        /// <summary>
        /// Starts as the plain "create" label; the constructor swaps in the create-and-share label
        /// for the collaborator browser type.
        /// </summary>
        private string _creationLabelText = SmartBrowserMui.GetString("labelCreateNewLibrary");
        private string _creationSubText;
        private string _connectionSubText;
        private string _removeSubText;
        #endregion

        #region public property
        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set
            {
                SetProperty(ref _optionsMainVm, value);
            }
        }

        public string CreationLabelText
        {
            get { return _creationLabelText; }
            set
            {
                SetProperty(ref _creationLabelText, value);
            }
        }

        public string CreationSubText
        {
            // Each read formats the localized template with the product name for the current
            // BrowserType, so the text follows that type without a stored value.
            get => string.Format(SmartBrowserMui.GetString("labelForCreateExplanation"), OptionsMainVm.GetProductName(OptionsMainVm.BrowserType)); 
            set
            {
                SetProperty(ref _creationSubText, value);
            }
        }

        public string ConnectionSubText
        {
            get => string.Format(SmartBrowserMui.GetString("labelForLoadExplanation"), OptionsMainVm.GetProductName(OptionsMainVm.BrowserType)); 
            set
            {
                SetProperty(ref _connectionSubText, value);
            }
        }

        public string RemoveSubText
        {
            get => string.Format(SmartBrowserMui.GetString("labelRemoveSelectedLibraryFromSmartBrowserList"), OptionsMainVm.GetProductName(OptionsMainVm.BrowserType)); 
            set
            {
                SetProperty(ref _removeSubText, value);
            }
        }

        public RelayCommand CreateNewLibView { get; private set; }
        public RelayCommand LoadExistingLibView { get; private set; }
        public RelayCommand ManageSelectedView { get; private set; }
        public RelayCommand SynchronizeCommand { get; private set; }
        public RelayCommand LibInformationView { get; private set; }

        #endregion

        #region constructor
        public OptionSelectionViewModel(OptionsMainViewModel optionsMainVM)
        {
            _optionsMainVm = optionsMainVM;
            if (_optionsMainVm.BrowserType == SmartBrowserType.CloudLibraryCollaborator)
            {
                CreationLabelText = SmartBrowserMui.GetString("labelCreateAndShareNewLibrary");
            }

            CreateNewLibView = new RelayCommand(ExecuteCreateNewLibView);
            LoadExistingLibView = new RelayCommand(ExecuteLoadExistingLibView);
            // Only ManageSelectedView and SynchronizeCommand are gated; create, load and
            // information stay enabled.
            ManageSelectedView = new RelayCommand(ExecuteManageSelectedView, CanManageLibrary);
            SynchronizeCommand = new RelayCommand(ExecuteSynchronizeCommand, CanManageLibrary);
            LibInformationView = new RelayCommand(ExecuteLibInformationView);
        }

        /// <summary>
        /// Evalúa si el SmartBrowser puede ejecutar un comando
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>Un bool, si se cumple retorna true</returns>
        private bool CanManageLibrary(object obj) => _optionsMainVm?.CanManageLibrary(obj) ?? true;


        /// <summary>
        /// Redirecciona a la lista de nuevos items del asistente
        /// </summary>
        /// <param name="obj">Boton Actual</param>
        private void ExecuteCreateNewLibView(object obj)
        {
            // A new library always starts in local mode, whatever IsLocal and IsCloud held before.
            _optionsMainVm.IsLocal = true;
            _optionsMainVm.IsCloud = false;

            _optionsMainVm.WorkspaceSelectionVisibility = Visibility.Collapsed;
            _optionsMainVm.State = OptionsMainVMState.New;
            // The side panel comes from CreateNewLibViewModel.GetInstance rather than a
            // constructor, while the navigation panel is freshly built each time.
            _optionsMainVm.SideOptionsVm = CreateNewLibViewModel.GetInstance(_optionsMainVm, _optionsMainVm.EventAggregator);
            _optionsMainVm.NavigationVm = new LibrarySelectionForCreateViewModel(_optionsMainVm);
            _optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelCreateNewLibrary");
            // Fields are cleared before the information read, so whatever that read fills in is
            // not undone by EmptyAllTextBoxes in this call.
            EmptyAllTextBoxes();
            // The read with an empty location runs only when the list of available library
            // locations exists.
            if(_optionsMainVm.AvailableLibraryLocations != null)
                _optionsMainVm.GetLibraryInformation(new DAL.XmlInformationReaders.XmlInformationProviderArgs("", Global.FormState.ReadOnly, Repository.Repositories.AccessType.Local));
            // The three "already exists" validation indicators are hidden last, after the new
            // panels are in place.
            ResetAllVisibility();
        }

        public Visibility CreateNewLibViewVisibility =>
            _optionsMainVm?.BrowserType == SmartBrowserType.OneClickDownloader
                ? Visibility.Collapsed
                : Visibility.Visible;

        /// <summary>
        /// Redirecciona a la lista de cargar librerias existentes del asistente
        /// </summary>
        /// <param name="obj">Boton Actual</param>
        private void ExecuteLoadExistingLibView(object obj)
        {
            // Connecting also forces local mode; unlike the create path it leaves
            // WorkspaceSelectionVisibility as it was and reads no library information.
            _optionsMainVm.IsLocal = true;
            _optionsMainVm.IsCloud = false;
            _optionsMainVm.State = OptionsMainVMState.Connect;
            _optionsMainVm.NavigationVm = new LibrarySelectionForLoadViewModel(_optionsMainVm);
            _optionsMainVm.SideOptionsVm = new LoadExistingLibraryViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
            _optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelConnectExistingLibrary");
            EmptyAllTextBoxes();
            ResetAllVisibility();
        }

        /// <summary>
        /// Redirecciona a la lista de administrar el item seleccionado
        /// </summary>
        /// <param name="obj"></param>
        private void ExecuteManageSelectedView(object obj)
        {
            // Clearing runs first, so the information read at the end of this method repopulates
            // the freshly reset LibInformation objects.
            EmptyAllTextBoxes();
            _optionsMainVm.State = OptionsMainVMState.Edit;
            // Moves navigation to the ManageLibrarySelectionViewModel, whose commands then swap
            // the side panel between the library management tasks.
            _optionsMainVm.NavigationVm = new ManageLibrarySelectionViewModel(_optionsMainVm);
            _optionsMainVm.SideOptionsVm = new LibraryInformationReviewViewModel(_optionsMainVm, _optionsMainVm.EventAggregator, true);
            // The title is the localized label followed by the active library's StorageName in
            // single quotes, e.g. label "Manage library" with name "Doors" gives "Manage library
            // 'Doors'"; ActiveLibraryLocation must be non-null.
            _optionsMainVm.WindowContentText = $"{SmartBrowserMui.GetString("labelManageLibrary")} '{_optionsMainVm.ActiveLibraryLocation.StorageName}'";
            _optionsMainVm.LibraryNameEnabledMode = true;
            _optionsMainVm.GetLibraryInformation(new DAL.XmlInformationReaders.XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation, Global.FormState.ReadOnly, Repository.Repositories.AccessType.Local));
        }

        public Visibility ManageSelectedViewVisibility =>
            _optionsMainVm?.BrowserType == SmartBrowserType.OneClickDownloader
                ? Visibility.Collapsed
                : Visibility.Visible;

        private void ExecuteSynchronizeCommand(object obj)
        {
            // Synchronization is handed entirely to the main view model; with no main view model
            // held, nothing happens.
            _optionsMainVm?.ExecuteSynchronizeCommand(obj);
        }

        /// <summary>
        /// The same OneClickDownloader check hides create, manage and synchronize; load and
        /// information have no visibility property here.
        /// </summary>
        public Visibility SynchronizeCommandVisibility =>
            _optionsMainVm?.BrowserType == SmartBrowserType.OneClickDownloader
                ? Visibility.Collapsed
                : Visibility.Visible;

        private void ExecuteLibInformationView(object obj)
        {
            // Only the side panel and title change; State and NavigationVm keep whatever the
            // previous command set.
            _optionsMainVm.SideOptionsVm = new LibraryInformationViewModel(_optionsMainVm, _optionsMainVm.EventAggregator, true);
            _optionsMainVm.LocationPathSelectionVisibility = Visibility.Visible;
            // Raises a change notification on this view model under the name
            // LocationPathSelectionVisibility, right after the main view model's property of that
            // name is set.
            OnPropertyChanged("LocationPathSelectionVisibility");
            _optionsMainVm.WindowContentText = SmartBrowserMui.GetString("labelLibraryInformation");
            _optionsMainVm.GetLibraryInformation(new DAL.XmlInformationReaders.XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation, Global.FormState.ReadOnly, Repository.Repositories.AccessType.Local));
        }

        /// <summary>
        /// Elimina el contenido de las cajas de texto para asegurar una buena transición asistida
        /// </summary>
        private void EmptyAllTextBoxes()
        {
            _optionsMainVm.StorageLibraryNameText = string.Empty;
            _optionsMainVm.StorageLibraryLocationText = string.Empty;
            _optionsMainVm.StorageCloudLocationText = string.Empty;
            _optionsMainVm.FamiliesLocationText = string.Empty;
            // A new empty collection replaces the old one instead of clearing it in place.
            _optionsMainVm.FamiliesLocations = new System.Collections.ObjectModel.ObservableCollection<string>();
            _optionsMainVm.ExtraFilesLocationText = string.Empty;
            // The blank information objects still carry the current XML_Version, so an emptied
            // form keeps a version value.
            _optionsMainVm.LibInformation = new Models.FamilyLibrary.XmlInformation() {Version = SBGlobalConstants.XML_Version};
            _optionsMainVm.LibraryInformationVm = new Models.FamilyLibrary.XmlInformationViewModel() {Version = SBGlobalConstants.XML_Version};
        }

        private void ResetAllVisibility()
        {
            // Hides the three "already exists" indicators for library, location and elements so
            // that earlier validation results do not show in the next step.
            _optionsMainVm.LibraryExistValidationVisibility = Visibility.Collapsed;
            _optionsMainVm.LocationExistValidationVisibility = Visibility.Collapsed;
            _optionsMainVm.ElementsExistValidationVisibility = Visibility.Collapsed;
        }
        #endregion
    }
}

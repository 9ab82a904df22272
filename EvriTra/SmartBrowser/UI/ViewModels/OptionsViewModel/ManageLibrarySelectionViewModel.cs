/*
 * Drives the "manage selected library" navigation panel in the options window. The only shared
 * state is the OptionsMainViewModel passed to the constructor; every command reads it and writes
 * its SideOptionsVm. Each command first returns all button backgrounds to the neutral colour
 * string, then gives its own button the highlight string, then puts a new task view model in the
 * side panel. Every command except AddRemoveView asks the main view model's CanManageLibrary
 * before it can run. The Free browser type clears EabledOnFree for the view to bind to.
 */
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.UI.Common.Enums;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class ManageLibrarySelectionViewModel : INavigationViewModel
    {
        #region Private fields
        /// <summary>
        /// Every background starts as the neutral colour string; ResetAllButtonsBackground writes
        /// this same value back.
        /// </summary>
        private string _backgroundAddRemove = "#F6F6F6";
        private string _backgroundEdit = "#F6F6F6";
        private string _backgroundUpdate = "#F6F6F6";
        private string _backgroundAccessLib = "#F6F6F6";
        private string _backgroundDeleteBackups = "#F6F6F6";
        private string _backgroundDelete = "#F6F6F6";
        private string _backgroundDownload = "#F6F6F6";
        /// <summary>
        /// Stays true unless the constructor finds the Free browser type.
        /// </summary>
        private bool _eabledOnFree = true;
        #endregion

        #region public property
        private OptionsMainViewModel _optionsMainVm;
        public OptionsMainViewModel OptionsMainVm
        {
            get { return _optionsMainVm; }
            set
            {
                // SetProperty raises change notification, which the constructor's direct field
                // assignment does not.
                SetProperty(ref _optionsMainVm, value);
            }
        }

        public RelayCommand AddRemoveView { get; private set; }
        public RelayCommand EditLibView { get; private set; }
        public RelayCommand UpdateView { get; private set; }
        public RelayCommand LibAccessView { get; private set; }
        public RelayCommand DeleteBackupsView { get; private set; }
        public RelayCommand DeleteView { get; private set; }


        public string BackgroundAddRemove
        {
            get { return _backgroundAddRemove; }
            set
            {
                SetProperty(ref _backgroundAddRemove, value);
            }
        }

        public string BackgroundEdit
        {
            get { return _backgroundEdit; }
            set
            {
                SetProperty(ref _backgroundEdit, value);
            }
        }

        public string BackgroundUpdate
        {
            get { return _backgroundUpdate; }
            set
            {
                SetProperty(ref _backgroundUpdate, value);
            }
        }

        public string BackgroundAccessLib
        {
            get { return _backgroundAccessLib; }
            set
            {
                SetProperty(ref _backgroundAccessLib, value);
            }
        }

        public string BackgroundDeleteBackups
        {
            get { return _backgroundDeleteBackups; }
            set
            {
                SetProperty(ref _backgroundDeleteBackups, value);
            }
        }

        public string BackgroundDelete
        {
            get { return _backgroundDelete; }
            set
            {
                SetProperty(ref _backgroundDelete, value);
            }
        }

        public string BackgroundDownload
        {
            get { return _backgroundDownload; }
            set
            {
                SetProperty(ref _backgroundDownload, value);
            }
        }
        

         public bool EabledOnFree
        {
            get { return _eabledOnFree; }
            set
            {
                SetProperty(ref _eabledOnFree, value);
            }
        }

        #endregion

        #region construtor
        /// <summary>
        /// The argument is dereferenced at once, so a null main view model throws here.
        /// </summary>
        public ManageLibrarySelectionViewModel(OptionsMainViewModel optionsMainVM)
        {
            _optionsMainVm = optionsMainVM;
            // Any browser type other than Free leaves EabledOnFree at its initial true.
            if (_optionsMainVm.BrowserType == SmartBrowserType.Free)
            {
                EabledOnFree = false;
            }

            // AddRemoveView has no can-execute check, so it stays enabled whatever the main view
            // model's CanManageLibrary returns.
            AddRemoveView = new RelayCommand(ExecuteAddRemoveView);
            EditLibView = new RelayCommand(ExecuteEditLibView, CanManageLibrary);
            UpdateView = new RelayCommand(ExecuteUpdateView, CanManageLibrary);
            LibAccessView = new RelayCommand(ExecuteLibAccessView, CanManageLibrary);
            DeleteBackupsView = new RelayCommand(ExecuteDeleteBackupsView, CanManageLibrary);
            DeleteView = new RelayCommand(ExecuteDeleteView, CanManageLibrary);
        }

        /// <summary>
        /// Evalúa si el SmartBrowser puede ejecutar un comando
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>Un bool, si se cumple retorna true</returns>
        private bool CanManageLibrary(object obj) => _optionsMainVm?.CanManageLibrary(obj) ?? false;


        private void ExecuteAddRemoveView(object obj)
        {
            // Resetting first leaves exactly one button highlighted: the one whose command ran
            // last.
            ResetAllButtonsBackground();
            BackgroundAddRemove = "#A0C3D1";
            _optionsMainVm.SideOptionsVm = new AddRemoveFoldersViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
        }

        private void ExecuteEditLibView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundEdit = "#A0C3D1";
            // The name is enabled first and then disabled for cloud libraries, so the final value
            // is true only when IsCloud is false.
            _optionsMainVm.LibraryNameEnabledMode = true;
            // when the library is in the cloud, then the name cannot be edit.
            if (_optionsMainVm.IsCloud) { _optionsMainVm.LibraryNameEnabledMode = false; }

            _optionsMainVm.SideOptionsVm = new EditLibraryInfoViewModel(_optionsMainVm, _optionsMainVm.EventAggregator, _optionsMainVm.MessageService);

            // Reads the active library's information read-only from its local storage location;
            // ActiveLibraryLocation must be non-null or this throws.
            _optionsMainVm.GetLibraryInformation(new DAL.XmlInformationReaders.XmlInformationProviderArgs(_optionsMainVm.ActiveLibraryLocation.StorageLocation, Global.FormState.ReadOnly, Repository.Repositories.AccessType.Local));
        }

        private void ExecuteUpdateView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundUpdate = "#A0C3D1";
            // The three synchronization and 3D output flags are cleared each time this panel
            // opens, so it always starts with them off whatever was chosen before.
            _optionsMainVm.Settings.UpdateThumbnailsOnSynchronization = false;
            _optionsMainVm.Settings.Create3DDwfOnSynchronization = false;
            _optionsMainVm.Settings.Create3DDwf = false;
            _optionsMainVm.SideOptionsVm = new UpdateLibraryViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
        }

        private void ExecuteLibAccessView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundAccessLib = "#A0C3D1";
            _optionsMainVm.SideOptionsVm = new LibraryAccessControlViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
        }

        private void ExecuteDeleteBackupsView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundDeleteBackups = "#A0C3D1";
            _optionsMainVm.SideOptionsVm = new DeleteBackupsViewModel(_optionsMainVm, _optionsMainVm.EventAggregator);
        }

        private void ExecuteDeleteView(object obj)
        {
            ResetAllButtonsBackground();
            BackgroundDelete = "#A0C3D1";
            // The same SavedJobsData instance goes both into the selector and straight into
            // DeleteLibraryViewModel, so both work on one set of saved jobs.
            SavedJobsData savedJobsData = SavedJobsData.GetExistingSavedJobs();
            SelectItemVM selectItemVM = new SelectItemVM(savedJobsData);
            _optionsMainVm.SideOptionsVm = new DeleteLibraryViewModel(_optionsMainVm, _optionsMainVm.EventAggregator, _optionsMainVm.MessageService, selectItemVM, savedJobsData);
        }

        /// <summary>
        /// BackgroundDownload is reset along with the others even though no command here sets it.
        /// </summary>
        private void ResetAllButtonsBackground()
        {
            BackgroundAddRemove = "#F6F6F6";
            BackgroundEdit = "#F6F6F6";
            BackgroundUpdate = "#F6F6F6";
            BackgroundAccessLib = "#F6F6F6";
            BackgroundDeleteBackups = "#F6F6F6";
            BackgroundDelete = "#F6F6F6";
            BackgroundDownload = "#F6F6F6";
        }
        #endregion
    }
}

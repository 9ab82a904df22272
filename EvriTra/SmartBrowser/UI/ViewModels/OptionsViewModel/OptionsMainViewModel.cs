/*
 * Drives the options window where the user picks, creates, reads, synchronizes, backs up, deletes
 * and describes family libraries stored either as local XML files or as cloud buckets. ViewLoaded
 * loads the saved configuration, and assigning the location and name texts then sets the selected
 * group, the active library, its families and extra-files folders and its sync status through
 * property setters. The IsCloud flag decides whether the local or the cloud variant of several
 * properties exposes the same backing fields. Commands end in CallReader or in direct edits of the
 * settings, then save, reload and refresh the library tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.Global;
using EvriTra.Common.Excecutors;
using AppDomainBasedStatic = EvriTra.Common.Excecutors.AppDomainBasedStatic;
using EvriTra.Common.Excecutors.Debouncers;
using EvriTra.Common.Excecutors.Interfaces;
using EvriTra.Repository.Data.Xml.Implemantations;
using EvriTra.Repository.Repositories;
using EvriTra.Repository.Repositories.Implementations;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Clients.BucketClients;
using EvriTra.SmartBrowser.Common.Caches;
using EvriTra.SmartBrowser.Common.Cloud.Events;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Utilities;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.DAL;
using EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using EvriTra.SmartBrowser.DAL.RfaReaders;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders.LibraryLocationFiller;
using EvriTra.SmartBrowser.DAL.XmlLibraryStatusProviders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using BrowserSettings = EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Utilities.WebUtils;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;
using EvriTra.SmartBrowser.UI.Common.Enums;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Common.Events.ExternalApplication;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using System.Net;
using System.Data;
using EvriTra.Common.Services.Caching;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class OptionsMainViewModel : ViewModelErrorInfoBase
    {
        /// <summary>
        /// Fixed identifier passed as the domain name to AppDomainBasedStatic.TaskExecutor when a
        /// synchronization is started in ExecuteSynchronizeCommand.
        /// </summary>
        public static string ModelessDomainName = "AE16EC5A-1B99-416E-B759-371D2FB2EAB5";

        private IExecutor<Action> _taskExecutor;

        private Visibility _visibleAvailableButtons;

        private bool _enableInformationButton = true;

        private bool _enableOptionButton = true;

        /// <summary>
        /// Cleared together with the information and option buttons by ViewLoaded and BackToMain
        /// when the selected group has no local library locations.
        /// </summary>
        private bool _ifNullEnableOptionButton = true;

        private bool _enabledManageButton = true;

        private bool _enabledQuickUpdateButton = true;

        private bool _enableOptionButtonIfNotCloud = true;

        private bool _isApplyEnabled = false;

        private bool _isLocal;

        private bool _isNetwork;

        private bool _isCloud;

        private bool _newLibCreated = false;

        /// <summary>
        /// BackToMain writes this field directly instead of going through PreventEnterLibraryText,
        /// so that reset raises no change notification.
        /// </summary>
        private bool _preventEnterLibraryText = true;

        /// <summary>
        /// Only read through LibInformationReadOnly, and no member of this class assigns it, so it
        /// stays true.
        /// </summary>
        private bool _libInformationReadOnly = true;

        private List<Workspace> _workspaces;

        private Workspace _selectedWorkspace;

        private XmlInformationViewModel _libraryInformationVm;
        private XmlInformation _libInformation;

        /// <summary>
        /// Starts as Unknown only until the constructor stores the browser type it was given.
        /// </summary>
        private SmartBrowserType _browserType = SmartBrowserType.Unknown;

        /// <summary>
        /// One debouncer shared by the IsCloud, SelectedWorkspace and StorageLibraryNameText
        /// setters. In New state with cloud storage on, each of them hands it the bucket-name
        /// validation and the CreateNewLibNextCommand refresh as its two callbacks.
        /// </summary>
        private Debouncer _storageLibraryNameTextDebouncer = new Debouncer(400);

        private IMessageDialogService _messageService;
        private IExistingLibraryLocationProvider _existingLibraryLocationProvider;
        private IXmlInformationProvider _xmlInformationProvider;

        private IRepository<BrowserLibrariesConfiguration> _settingsRepository;
        private BrowserLibrariesConfiguration _settings;
        private IXmlLibrarySynchronizationStatusProvider _librarySyncStatusProvider;

        /// <summary>
        /// Pack URI of the image that GetLibraryInformation falls back to when the library XML has
        /// no image and the stored library image file does not exist.
        /// </summary>
        private string _defaultLocalImage = "pack://application:,,,/EvriTra.SmartBrowser.UI;component/Resources/localDefault.png";

        private ILibraryReader _libraryReader;

        /// <summary>
        /// Built by LoadSettings from the configured libraries. Each group carries a
        /// StorageLocation and the Libraries under it, and the location text setters search it by
        /// StorageLocation.
        /// </summary>
        private List<GroupedLibraryLocationViewModel> _groupedLibraryLocations;

        /// <summary>
        /// Backing field shared by SelectedGroupedLibraryLocations (local mode) and
        /// SelectedCloudLibraryLocations (cloud mode). IsCloud decides which of the two properties
        /// reads it as non-null and accepts writes.
        /// </summary>
        private GroupedLibraryLocationViewModel _selectedGroupedLibraryLocations;

        /// <summary>
        /// The selected group's libraries, unfiltered. AvailableLibraryLocations and
        /// AvailableCloudLocations split this one list by whether StorageLocation is a valid URL.
        /// </summary>
        private List<LibraryLocation> _availableLibraryLocations;

        /// <summary>
        /// Backing field shared by ActiveLibraryLocation and ActiveCloudLocation. Most commands,
        /// OnClose and the size and count helpers read it through ActiveLibraryLocation.
        /// </summary>
        private LibraryLocation _activeLibraryLocation;

        private LibraryStatus _librarySynchronizationStatus;

        private List<string> _extraFilesLocations;

        private string _activeExtraFilesLocation;

        private ObservableCollection<string> _familiesLocations;

        private string _activeFamiliesLocation;

        /// <summary>
        /// Shared by StorageLibraryLocationText and StorageCloudLocationText. In cloud mode it
        /// holds the bucket address built from GlobalConstants.SBApiUrl and the library name,
        /// otherwise a folder path.
        /// </summary>
        private string _storageLibraryLocationText;

        /// <summary>
        /// Shared by StorageLibraryNameText and StorageCloudNameText. It is also the bucket name
        /// checked by ValidateStorageLibraryNameText and the file name, plus ".xml", that
        /// CallReader builds.
        /// </summary>
        private string _storageLibraryNameText;

        private string _extraFilesLocationText;

        private string _familiesLocationText;

        private string _additionalFolderNameText;

        private IRepository<BrowserLibraryLocation> _browserLibraryLocationRepository;

        /// <summary>
        /// Loaded by LoadBrowserLibraryLocationConfig and saved by OnClose. While it is null,
        /// writes to BrowserLibraryLocationType are ignored.
        /// </summary>
        private BrowserLibraryLocation _browserLibraryLocationConfig;

        private BrowserLibraryType _browserLibraryLocationType;

        private bool _libraryNameEnabledMode = true;

        private Visibility _workspaceSelectionVisibility = Visibility.Collapsed;

        private Visibility _libraryExistValidationVisibility = Visibility.Collapsed;

        private Visibility _locationExistValidationVisibility = Visibility.Collapsed;

        private Visibility _pngLocationExistValidationVisibility = Visibility.Collapsed;

        private Visibility _elementsExistValidationVisibility = Visibility.Collapsed;

        private ObservableCollection<StorageLoacationViewModel> _storageLocations;

        private ObservableCollection<StorageLoacationViewModel> _selectedStorageLocations;

        private FamilyListViewModel _familyListViewModel;

        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Tree view model created in ViewLoaded and kept so that BackToMain can put it back as
        /// NavigationVm and the commands can refresh its storage locations.
        /// </summary>
        private LibraryTreeViewModel _libraryTreeVM;

        private INavigationViewModel _navigationVm;
        private ISideOptionsViewModel _sideOptionsVm;

        private Visibility _locationPathSelectionVisibility;

        private Visibility _sharingNetworkLibVisibility = Visibility.Visible;

        private Visibility _pngLocationPathSelectionVisibility = Visibility.Visible;

        private Visibility _dwfCreationVisibility = Visibility.Visible;

        private Visibility _removeLocalFromListVisibility;

        private Visibility _removeShareCloudVisibility;

        private bool _hideCloudSelection;

        /// <summary>
        /// Set by CopyImageToPngLocation at the start of SaveLibraryInformation, then read by both
        /// save helpers as the image path to store.
        /// </summary>
        private string _imageToUpdate { get; set; }

        private string _windowContentText;

        private string _loadLibraryText = SmartBrowserMui.GetString("labelSelectLibraryFile");

        private string _librarySelectionContent;

        private string _cloudLibrarySelectionContent;

        private bool _isPublic = false;

        private bool _isLoggedIn = false;

        /// <summary>
        /// API client received by the constructor. GetWorkspaces, the bucket helpers and
        /// CanManageLibrary obtain their clients through GetInstance calls instead.
        /// </summary>
        public ApiClient SBApi;
        
        /// <summary>
        /// Edit by default and reset to Edit by BackToMain. New and Connect turn off the name
        /// fallback in StorageLibraryNameText, and New enables the debounced bucket-name
        /// validation.
        /// </summary>
        public OptionsMainVMState State { get; set; } = OptionsMainVMState.Edit;

        public Visibility VisibleAvailableButtons
        {
            get { return _visibleAvailableButtons; }
            set { SetProperty(ref _visibleAvailableButtons, value); }
        }

        public bool EnableInformationButton
        {
            get { return _enableInformationButton; }
            set { SetProperty(ref _enableInformationButton, value); }
        }

        public bool EnableOptionButton
        {
            get { return _enableOptionButton; }
            set { SetProperty(ref _enableOptionButton, value); }
        }

        public bool IfNullEnableOptionButton
        {
            get { return _ifNullEnableOptionButton; }
            set { SetProperty(ref _ifNullEnableOptionButton, value); }
        }

        public bool EnabledManageButton
        {
            get { return _enabledManageButton; }
            set { SetProperty(ref _enabledManageButton, value); }
        }

        public bool EnabledQuickUpdateButton
        {
            get { return _enabledQuickUpdateButton; }
            set { SetProperty(ref _enabledQuickUpdateButton, value); }
        }

        public bool EnableOptionButtonIfNotCloud
        {
            get { return _enableOptionButtonIfNotCloud; }
            set { SetProperty(ref _enableOptionButtonIfNotCloud, value); }
        }

        public bool PreventEnterLibraryText
        {
            get { return _preventEnterLibraryText; }
            set { SetProperty(ref _preventEnterLibraryText, value); }
        }

        public bool IsApplyEnabled
        {
            get { return _isApplyEnabled; }
            set { SetProperty(ref _isApplyEnabled, value); }
        }

        public bool IsLocal
        {
            get { return _isLocal; }
            set
            {
                SetProperty(ref _isLocal, value);
            }
        }

        public bool IsNetwork
        {
            get { return _isNetwork; }
            set
            {
                SetProperty(ref _isNetwork, value);
            }
        }

        public bool IsCloud
        {
            get { return _isCloud; }
            set
            {
                SetProperty(ref _isCloud, value);
                // Turning cloud on while creating a new library revalidates the typed name as a
                // bucket name. Turning it off does not clear errors already shown.
                if (State == OptionsMainVMState.New && _isCloud == true)
                {
                    _storageLibraryNameTextDebouncer.Debounce(() => ValidateStorageLibraryNameText(), () => CreateNewLibNextCanExecuteChanged());
                }
            }
        }

        public bool NewLibCreated
        {
            get { return _newLibCreated; }
            set { SetProperty(ref _newLibCreated, value); }
        }

        public List<Workspace> Workspaces
        {
            get { return _workspaces; }
            set { SetProperty(ref _workspaces, value); }
        }

        public Workspace SelectedWorkspace
        {
            get { return _selectedWorkspace; }
            set
            {
                SetProperty(ref _selectedWorkspace, value);
                // Bucket names are validated against the selected workspace's id, so a workspace
                // change in New cloud state schedules the same debounced check again.
                if (State == OptionsMainVMState.New && _isCloud == true)
                {
                    _storageLibraryNameTextDebouncer.Debounce(() => ValidateStorageLibraryNameText(), () => CreateNewLibNextCanExecuteChanged());
                }
            }
        }

        public XmlInformationViewModel LibraryInformationVm
        {
            get { return _libraryInformationVm; }
            set { SetProperty(ref _libraryInformationVm, value); }
        }

        public XmlInformation LibInformation
        {
            get { return _libInformation; }
            set { SetProperty(ref _libInformation, value); }
        }

        public bool LibInformationReadOnly => _libInformationReadOnly;

        public SmartBrowserType BrowserType
        {
            get { return _browserType; }
            set { SetProperty(ref _browserType, value); }
        }

        /// <summary>
        /// Calculated from _browserType on every read and true only for the three listed browser
        /// types.
        /// </summary>
        public bool LibraryTypeSelectionVisibility =>
            _browserType == SmartBrowserType.CloudRevitPro ||
            _browserType == SmartBrowserType.BrowserRevitPro ||
            _browserType == SmartBrowserType.ManageComponents;

        public IMessageDialogService MessageService
        {
            get { return _messageService; }
            set { SetProperty(ref _messageService, value); }
        }

        public BrowserLibrariesConfiguration Settings
        {
            get { return _settings; }
            set { SetProperty(ref _settings, value); }
        }

        public List<GroupedLibraryLocationViewModel> GroupedLibraryLocations
        {
            get { return _groupedLibraryLocations; }
            set { SetProperty(ref _groupedLibraryLocations, value); }
        }

        public GroupedLibraryLocationViewModel SelectedGroupedLibraryLocations
        {
            get
            {
                // In cloud mode the local selection reads as null and ignores writes, so a binding
                // to it cannot change the group that the cloud selection uses.
                if (IsCloudStorage()) return null;

                return _selectedGroupedLibraryLocations;
            }
            set
            {
                if (IsCloudStorage()) return;

                SetProperty(ref _selectedGroupedLibraryLocations, value);
                // Feeds the group's libraries through AvailableLibraryLocations, whose getter then
                // hides every entry whose StorageLocation is a valid URL. A null group makes the
                // list null.
                AvailableLibraryLocations = _selectedGroupedLibraryLocations?.Libraries;
            }
        }

        public GroupedLibraryLocationViewModel SelectedCloudLibraryLocations
        {
            get
            {
                if (!IsCloudStorage()) return null;

                return _selectedGroupedLibraryLocations;
            }
            set
            {
                if (!IsCloudStorage()) return;

                SetProperty(ref _selectedGroupedLibraryLocations, value);
                // Writes the backing field directly, so no change notification is raised for the
                // available location lists. The first library of the group then becomes the active
                // cloud location.
                _availableLibraryLocations = _selectedGroupedLibraryLocations?.Libraries;
                ActiveCloudLocation = _selectedGroupedLibraryLocations?.Libraries?.FirstOrDefault();
            }
        }

        public List<LibraryLocation> AvailableLibraryLocations
        {
            get
            {
                // A null list is passed through as null, which BackToMain and ViewLoaded treat the
                // same as an empty list.
                if (_availableLibraryLocations == null) return _availableLibraryLocations;

                // Builds a new list on every read. For example, a group holding one XML file path
                // and one bucket address returns only the file path entry.
                return _availableLibraryLocations.Where(w => !URLUtils.IsValidURL(w.StorageLocation))?.Select(s => s)?.ToList();
            }
            set { SetProperty(ref _availableLibraryLocations, value); }
        }

        public List<LibraryLocation> AvailableCloudLocations
        {
            get
            {
                // The inverse filter of AvailableLibraryLocations over the same unfiltered field,
                // so only entries with a valid URL StorageLocation are returned.
                if (_availableLibraryLocations == null) return _availableLibraryLocations;

                return _availableLibraryLocations.Where(w => URLUtils.IsValidURL(w.StorageLocation))?.Select(s => s)?.ToList();
            }
            set
            {
                // Outside cloud mode this setter does nothing, so local code cannot replace the
                // list through the cloud property.
                if (IsCloudStorage())
                {
                    SetProperty(ref _availableLibraryLocations, value);
                }
            }
        }

        public LibraryLocation ActiveLibraryLocation
        {
            get { return _activeLibraryLocation; }
            set
            {
                SetProperty(ref _activeLibraryLocation, value);

                // Changing the active library replaces the folder lists, and their setters each
                // pick the first entry as the active folder.
                ExtraFilesLocations = _activeLibraryLocation?.ExtraFilesLocations;
                if (_activeLibraryLocation?.FamiliesLocations != null)
                {
                    // The folders are copied into a new collection, so later adds and removes on
                    // FamiliesLocations do not touch the library's own list. If the new library
                    // has no families list, the previous collection stays.
                    FamiliesLocations = new ObservableCollection<string>(_activeLibraryLocation?.FamiliesLocations);
                }

                // When there is no status provider, the status falls back to NonSynchronized.
                LibrarySynchronizationStatus = _librarySyncStatusProvider?.Provide(new LibraryStatusProviderArgs(value)) ?? LibraryStatus.NonSynchronized;
            }
        }

        public LibraryLocation ActiveCloudLocation
        {
            get
            {
                // Reads null whenever the active library is not stored at a valid URL, so a local
                // active library never appears as the cloud selection.
                if (!URLUtils.IsValidURL(_activeLibraryLocation?.StorageLocation))
                {
                    return null;
                }

                return _activeLibraryLocation;
            }
            set
            {
                // Assigning the library already active, or null while none is active, returns at
                // once. This also ends the loop in which StorageCloudLocationText reselects the
                // cloud group, which sets this property back to the group's first library.
                if (_activeLibraryLocation?.ID == value?.ID) return;

                // Outside cloud mode the active library is not replaced, but the location text,
                // folder lists and status below are still recomputed from the one already active.
                if (IsCloudStorage())
                {
                    SetProperty(ref _activeLibraryLocation, value);
                }
                // The address is built from the typed name first, then from the active library's
                // StorageName. With no name typed and no active library, it ends in "/buckets/".
                var url = $"{GlobalConstants.SBApiUrl}/buckets/{_storageLibraryNameText ?? _activeLibraryLocation?.StorageName}";
                if (StorageCloudLocationText != url || url != _activeLibraryLocation?.StorageName)
                {
                    StorageCloudLocationText = url;
                }

                ExtraFilesLocations = _activeLibraryLocation?.ExtraFilesLocations;
                // Unlike ActiveLibraryLocation, this always builds a new collection, empty when there
                // is no active library or it has no FamiliesLocations.
                FamiliesLocations = new ObservableCollection<string>(_activeLibraryLocation?.FamiliesLocations ?? new List<string>());

                // Uses the stored active library instead of value, because outside cloud mode
                // value was not stored.
                LibrarySynchronizationStatus = _librarySyncStatusProvider?.Provide(new LibraryStatusProviderArgs(_activeLibraryLocation)) ?? LibraryStatus.NonSynchronized;
            }
        }

        public LibraryStatus LibrarySynchronizationStatus
        {
            get { return _librarySynchronizationStatus; }
            set { SetProperty(ref _librarySynchronizationStatus, value); }
        }

        public List<string> ExtraFilesLocations
        {
            get { return _extraFilesLocations; }
            set
            {
                SetProperty(ref _extraFilesLocations, value);
                // An empty or null list gives a null active extra-files folder.
                ActiveExtraFilesLocation = _extraFilesLocations?.FirstOrDefault();
            }
        }

        public string ActiveExtraFilesLocation
        {
            get { return _activeExtraFilesLocation; }
            set { SetProperty(ref _activeExtraFilesLocation, value); }
        }

        public ObservableCollection<string> FamiliesLocations
        {
            get { return _familiesLocations; }
            set
            {
                SetProperty(ref _familiesLocations, value);
                // Same rule as ExtraFilesLocations: the first folder becomes active, and null when
                // the collection is empty or null.
                ActiveFamiliesLocation = _familiesLocations?.FirstOrDefault();
            }
        }

        public string ActiveFamiliesLocation
        {
            get { return _activeFamiliesLocation; }
            set { SetProperty(ref _activeFamiliesLocation, value); }
        }

        public string StorageLibraryLocationText
        {
            get { return _storageLibraryLocationText; }
            set
            {
                // Values are trimmed before storing, so the group lookup below compares trimmed
                // text with the groups' StorageLocation.
                SetProperty(ref _storageLibraryLocationText, value?.Trim());
                if (_groupedLibraryLocations?.Any(x => x.StorageLocation == _storageLibraryLocationText) == true)
                {
                    // Only an exact match selects a group. Typed text that matches no group leaves
                    // the previous selection and its available libraries in place.
                    SelectedGroupedLibraryLocations =
                        _groupedLibraryLocations.Find(x => x.StorageLocation == _storageLibraryLocationText);
                }
                // Raised again after the group change, which may have replaced the library lists
                // that bindings show next to this text.
                OnPropertyChanged(nameof(StorageLibraryLocationText));
            }
        }

        public string StorageCloudLocationText
        {
            get
            {
                // Outside cloud mode the cloud text reads as empty even though the shared field
                // holds a local path.
                if (!IsCloudStorage()) return string.Empty;
                return _storageLibraryLocationText;
            }
            set
            {
                // Writes the shared field in any mode. The group change below has effect only in
                // cloud mode, because SelectedCloudLibraryLocations ignores writes otherwise.
                SetProperty(ref _storageLibraryLocationText, value?.Trim()); 
                if (_groupedLibraryLocations?.Any(x => x.StorageLocation == _storageLibraryLocationText) == true)
                {
                    SelectedCloudLibraryLocations =
                        _groupedLibraryLocations.Find(x => x.StorageLocation == _storageLibraryLocationText);
                }
                OnPropertyChanged(nameof(StorageCloudLocationText));
            }
        }

        public string StorageLibraryNameText
        {
            get
            {
                // While editing, an empty name falls back to the active library's StorageName, and
                // the getter stores that name into the field. New and Connect are excluded so that
                // a blank name typed for a new library is not replaced.
                if (string.IsNullOrEmpty(_storageLibraryNameText) && State != OptionsMainVMState.New &&
                    State != OptionsMainVMState.Connect)
                {
                    if (!string.IsNullOrEmpty(_activeLibraryLocation?.StorageName))
                    {
                        _storageLibraryNameText = _activeLibraryLocation?.StorageName;
                    }
                }

                return _storageLibraryNameText;
            }
            set
            {
                // Unlike the cloud name, this value is stored without trimming.
                SetProperty(ref _storageLibraryNameText, value);
                // Searches the URL-filtered list, so only local libraries of the selected group
                // can become active by name.
                if (AvailableLibraryLocations?.Any(x => x.StorageName == _storageLibraryNameText) == true)
                {
                    ActiveLibraryLocation = AvailableLibraryLocations.Find(x => x.StorageName == _storageLibraryNameText);
                    OnPropertyChanged(nameof(ActiveLibraryLocation));
                }

                OnPropertyChanged(nameof(StorageLibraryNameText));

                if (State == OptionsMainVMState.New && _isCloud == true)
                {
                    _storageLibraryNameTextDebouncer.Debounce(() => ValidateStorageLibraryNameText(), () => CreateNewLibNextCanExecuteChanged());
                }
            }
        }

        /// <summary>
        /// Cloud mode with a non-empty name is checked by BucketUtility against the selected
        /// workspace's id, which fills errors by reference. Any other case records the property as
        /// valid with no errors, so earlier errors are cleared.
        /// </summary>
        private void ValidateStorageLibraryNameText()
        {
            ICollection<string> errors = null;
            var isValid = true;
            if (IsCloud && !string.IsNullOrEmpty(_storageLibraryNameText))
            {
                isValid = BucketUtility.ValidateBucketByName(_storageLibraryNameText, SelectedWorkspace?._id, ref errors);
            }

            ChangeErrors(nameof(StorageLibraryNameText), isValid, errors);
        }

        /// <summary>
        /// CreateNewLibNextCommand is assigned from outside this class, so the refresh does nothing
        /// until it has been set.
        /// </summary>
        public void CreateNewLibNextCanExecuteChanged()
        {
            CreateNewLibNextCommand?.OnCanExecuteChanged();
        }

        public string StorageCloudNameText
        {
            get
            {
                if (!IsCloudStorage()) return string.Empty;
                return _storageLibraryNameText;
            }
            set
            {
                // The typed cloud name is trimmed before matching. For example, " Main " is stored
                // and matched as "Main".
                SetProperty(ref _storageLibraryNameText, value?.Trim());
                if (AvailableCloudLocations?.Any(x => x.StorageName == _storageLibraryNameText) == true)
                {
                    // Already active under this name means nothing to do, which avoids rebuilding
                    // the location text and folder lists on every keystroke that keeps the same
                    // name.
                    if (ActiveCloudLocation?.StorageName != _storageLibraryNameText)
                    {
                        ActiveCloudLocation = AvailableCloudLocations.Find(x => x.StorageName == _storageLibraryNameText);
                        OnPropertyChanged(nameof(ActiveCloudLocation));
                    }
                }
                else
                {
                    // For a name with no known cloud library, the bucket address is composed the
                    // same way as in CallReader. An empty name gives an empty address.
                    var storageLocation = string.IsNullOrEmpty(_storageLibraryNameText)
                        ? string.Empty
                        : $"{GlobalConstants.SBApiUrl}/buckets/{_storageLibraryNameText}";
                    var selectedLocation = GroupedLibraryLocations?.Find(x =>
                        URLUtils.IsValidURL(x.StorageLocation) && x.StorageLocation == storageLocation);
                    if (selectedLocation != null)
                    {
                        // SelectedGroupedLibraryLocations accepts writes only outside cloud mode,
                        // so in cloud mode neither this branch nor the next changes the selected
                        // group.
                        SelectedGroupedLibraryLocations = selectedLocation;
                    }
                    else
                    {
                        SelectedGroupedLibraryLocations = null;
                        // No group has this address, so it becomes the location text directly.
                        // That setter searches the groups again and finds none.
                        StorageCloudLocationText = storageLocation;
                    }
                }

                OnPropertyChanged(nameof(StorageCloudNameText));
            }
        }

        public string ExtraFilesLocationText
        {
            get { return _extraFilesLocationText; }
            set
            {
                SetProperty(ref _extraFilesLocationText, value?.Trim());

                // A typed path that is not in the list leaves the active extra-files folder as it
                // was. Only an exact, already known path switches it.
                if (ExtraFilesLocations?.Any(x => x == _extraFilesLocationText) == true)
                {
                    ActiveExtraFilesLocation = ExtraFilesLocations.Find(x => x == _extraFilesLocationText);
                }

                OnPropertyChanged(nameof(ExtraFilesLocationText));
            }
        }

        public string FamiliesLocationText
        {
            get { return _familiesLocationText; }
            set
            {
                // Trimmed like the other location texts before matching. As with the extra-files
                // text, an unknown path does not change ActiveFamiliesLocation.
                SetProperty(ref _familiesLocationText, value?.Trim());

                if (FamiliesLocations?.Any(x => x == _familiesLocationText) == true)
                {
                    ActiveFamiliesLocation = FamiliesLocations.FirstOrDefault(x => x == _familiesLocationText);
                }

                OnPropertyChanged(nameof(FamiliesLocationText));
            }
        }

        public string AdditionalFolderNameText
        {
            get { return _additionalFolderNameText; }
            set
            {
                SetProperty(ref _additionalFolderNameText, value?.Trim());
            }
        }

        public BrowserLibraryType BrowserLibraryLocationType
        {
            get { return _browserLibraryLocationType; }
            set
            {
                // The type is remembered only once the location config has been loaded. Each
                // accepted value is also written into that config, which OnClose saves.
                if (_browserLibraryLocationConfig != null)
                {
                    SetProperty(ref _browserLibraryLocationType, value);
                    _browserLibraryLocationConfig.BrowserLibraryType = value;
                }
            }
        }

        public ObservableCollection<StorageLoacationViewModel> StorageLocations
        {
            get { return _storageLocations; }
            set { SetProperty(ref _storageLocations, value); }
        }

        public ObservableCollection<StorageLoacationViewModel> SelectedStorageLocations
        {
            get { return _selectedStorageLocations; }
            set { SetProperty(ref _selectedStorageLocations, value); }
        }

        public FamilyListViewModel FamilyListViewModel
        {
            get { return _familyListViewModel; }
            set { SetProperty(ref _familyListViewModel, value); }
        }

        public IEventAggregator EventAggregator
        {
            get { return _eventAggregator; }
            set { _eventAggregator = value; }
        }

        public INavigationViewModel NavigationVm
        {
            get { return _navigationVm; }
            set { SetProperty(ref _navigationVm, value); }
        }

        public ISideOptionsViewModel SideOptionsVm
        {
            get { return _sideOptionsVm; }
            set { SetProperty(ref _sideOptionsVm, value); }
        }

        public bool LibraryNameEnabledMode
        {
            get { return _libraryNameEnabledMode; }
            set { SetProperty(ref _libraryNameEnabledMode, value); }
        }

        public Visibility WorkspaceSelectionVisibility
        {
            get { return _workspaceSelectionVisibility; }
            set { SetProperty(ref _workspaceSelectionVisibility, value); }
        }

        public Visibility LocationPathSelectionVisibility
        {
            get { return _locationPathSelectionVisibility; }
            set { SetProperty(ref _locationPathSelectionVisibility, value); }
        }

        public Visibility SharingNetworkLibVisibility
        {
            get { return _sharingNetworkLibVisibility; }
            set { SetProperty(ref _sharingNetworkLibVisibility, value); }
        }

        public Visibility PngLocationPathSelectionVisibility
        {
            get { return _pngLocationPathSelectionVisibility; }
            set { SetProperty(ref _pngLocationPathSelectionVisibility, value); }
        }

        public Visibility DwfCreationVisibility
        {
            get { return _dwfCreationVisibility; }
            set { SetProperty(ref _dwfCreationVisibility, value); }
        }

        public Visibility LibraryExistValidationVisibility
        {
            get { return _libraryExistValidationVisibility; }
            set { SetProperty(ref _libraryExistValidationVisibility, value); }
        }

        public Visibility LocationExistValidationVisibility
        {
            get { return _locationExistValidationVisibility; }
            set { SetProperty(ref _locationExistValidationVisibility, value); }
        }

        public Visibility PngLocationExistValidationVisibility
        {
            get { return _pngLocationExistValidationVisibility; }
            set { SetProperty(ref _pngLocationExistValidationVisibility, value); }
        }

        public Visibility ElementsExistValidationVisibility
        {
            get { return _elementsExistValidationVisibility; }
            set { SetProperty(ref _elementsExistValidationVisibility, value); }
        }

        public Visibility RemoveLocalFromListVisibility
        {
            get { return _removeLocalFromListVisibility; }
            set { SetProperty(ref _removeLocalFromListVisibility, value); }
        }

        public Visibility RemoveShareCloudVisibility
        {
            get { return _removeShareCloudVisibility; }
            set { SetProperty(ref _removeShareCloudVisibility, value); }
        }

        public bool HiddenCloudSelection
        {
            get { return _hideCloudSelection; }
            set { SetProperty(ref _hideCloudSelection, value); }
        }

        public string WindowContentText
        {
            get { return _windowContentText; }
            set { SetProperty(ref _windowContentText, value); }
        }

        public string LoadLibraryText
        {
            get { return _loadLibraryText; }
            set { SetProperty(ref _loadLibraryText, value); }
        }

        public string LibrarySelectionContent
        {
            get { return _librarySelectionContent; }
            set { SetProperty(ref _librarySelectionContent, value); }
        }

        public string CloudLibrarySelectionContent
        {
            get { return _cloudLibrarySelectionContent; }
            set { SetProperty(ref _cloudLibrarySelectionContent, value); }
        }

        public bool IsPublic
        {
            get { return _isPublic; }
            set { SetProperty(ref _isPublic, value); }
        }

        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set { SetProperty(ref _isLoggedIn, value); }
        }

        public RelayCommand BrowseStorageLocationCommand { get; private set; }
        public RelayCommand ConnectToCloudCommand { get; private set; }
        public RelayCommand SelectExistingCommand { get; private set; }
        public RelayCommand LoadExistingCommand { get; private set; }
        public RelayCommand MakeBackupCommand { get; private set; }
        public RelayCommand DeleteCommand { get; private set; }
        public RelayCommand ShowEditDescriptionCommand { get; private set; }
        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand BrowseCommandReadFamilies { get; private set; }
        public RelayCommand BrowseExtraFilesLocationCommand { get; private set; }
        public RelayCommand BrowseAdditionalFolderCommand { get; private set; }
        public RelayCommand ReadFamiliesCommand { get; private set; }
        public RelayCommand SynchronizeCommand { get; private set; }
        public RelayCommand RemoveFoldersFromLibrary { get; private set; }
        public RelayCommand AddFoldersFromLibrary { get; private set; }
        public RelayCommand RemoveLibraryFromList { get; private set; }

        /// <summary>
        /// Public setter because this command is created outside this class. The debounced name
        /// validation refreshes its CanExecute.
        /// </summary>
        public RelayCommand CreateNewLibNextCommand { get; set; }

        public RelayCommand RemoveLibraryFromCloud { get; private set; }

        public OptionsMainViewModel(
            SmartBrowserType browserType,
            IRepository<BrowserLibrariesConfiguration> settingsRepository,
            IRepository<BrowserLibraryLocation> browserLibraryLocationRepository,
            IMessageDialogService messageService,
            IExistingLibraryLocationProvider existingLibraryLocationProvider,
            IXmlLibrarySynchronizationStatusProvider librarySyncStatusProvider,
            IXmlInformationProvider xmlInformationProvider,
            ILibraryReader libraryReader,
            FamilyListViewModel familiesListVM,
            IEventAggregator eventAggregator,
            ApiClient sbApi,
            IExecutor<Action> taskExecutor
            )
        {
            _browserType = browserType;
            _settingsRepository = settingsRepository;
            _browserLibraryLocationRepository = browserLibraryLocationRepository;
            _messageService = messageService;
            _existingLibraryLocationProvider = existingLibraryLocationProvider;
            _librarySyncStatusProvider = librarySyncStatusProvider;
            _xmlInformationProvider = xmlInformationProvider;
            _libraryReader = libraryReader;
            _familyListViewModel = familiesListVM;
            _eventAggregator = eventAggregator;
            // The three subscriptions let other views return this window to its main state and
            // keep IsLoggedIn in step with the cloud session.
            _eventAggregator.GetEvent<BackToMainEvent>().Subscribe(() => BackToMain());
            _eventAggregator.GetEvent<OnLoginEvent<EvriTra.SmartBrowser.Common.Cloud.Models.User>>().Subscribe(OnLogin);
            _eventAggregator.GetEvent<OnLogoutEvent>().Subscribe(OnLogout);
            // Both the information model and its view model start with the current XML version
            // before any library is read.
            _libInformation = new XmlInformation();
            _libInformation.Version = SBGlobalConstants.XML_Version;
            _libraryInformationVm = new XmlInformationViewModel();
            _libraryInformationVm.Version = SBGlobalConstants.XML_Version;
            SBApi = sbApi;
            _taskExecutor = taskExecutor;

            // Creates the commands before attaching the PropertyChanged handler, because that
            // handler calls into every command on the first property change.
            Initialize();
        }

        private void Initialize()
        {
            InitializeCommands();
            InitializeHandlers();
        }

        public void BackToMain()
        {
            //Reset All
            if (AvailableLibraryLocations == null || AvailableLibraryLocations.Count == 0)
            {
                // With no local library in the selected group, the information and option buttons
                // are disabled before the main view is restored.
                EnableInformationButton = EnableOptionButton = false;
                IfNullEnableOptionButton = false;
            }
            // Brings back the tree view model kept by ViewLoaded, together with a fresh side
            // panel, and clears the window text and the Edit state.
            NavigationVm = _libraryTreeVM;
            SideOptionsVm = new OptionSelectionViewModel(this);
            LocationPathSelectionVisibility = Visibility.Visible;
            State = OptionsMainVMState.Edit;
            WindowContentText = string.Empty;
            _preventEnterLibraryText = true;
        }

        /// <summary>
        /// Initializes the command objects.
        /// </summary>
        private void InitializeCommands()
        {
            // Backup, delete and description editing require an existing storage file. Read
            // requires valid entered folders, synchronize also needs the manage right, and connect
            // needs a non-empty name.
            SelectExistingCommand = new RelayCommand(ExecuteSelectExistingCommand);
            LoadExistingCommand = new RelayCommand(ExecuteLoadExistingCommand);
            MakeBackupCommand = new RelayCommand(ExecuteMakeBackupCommand, StorageFileExists);
            DeleteCommand = new RelayCommand(ExecuteDeleteCommand, StorageFileExists);
            ShowEditDescriptionCommand = new RelayCommand(ExecuteShowEditDescriptionCommand, StorageFileExists);
            BrowseStorageLocationCommand = new RelayCommand(ExecuteBrowseCommandStorageLocation);
            ConnectToCloudCommand = new RelayCommand(ExecuteConnectToCloud, CanExecuteConnectToCloud);
            BrowseCommandReadFamilies = new RelayCommand(ExecuteBrowseCommandReadFamilies);
            BrowseExtraFilesLocationCommand = new RelayCommand(ExecuteBrowseExtraFilesLocationCommand);
            BrowseAdditionalFolderCommand = new RelayCommand(ExecuteBrowseAdditionalFolderCommand);
            ReadFamiliesCommand = new RelayCommand(ExecuteReadFamilies, CanExecuteReadFamilies);
            SynchronizeCommand = new RelayCommand(ExecuteSynchronizeCommand, CanExecuteSyncFamilies);
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            RemoveFoldersFromLibrary = new RelayCommand(ExecuteRemoveFoldersFromLibrary);
            AddFoldersFromLibrary = new RelayCommand(ExecuteAddFoldersFromLibrary);
            RemoveLibraryFromList = new RelayCommand(ExecuteRemoveLibraryFromList);
            RemoveLibraryFromCloud = new RelayCommand(ExecuteRemoveLibraryFromCloud, CanManageLibrary);
        }

        private void InitializeHandlers()
        {
            // Any property change of this view model makes the bound buttons re-query whether
            // their commands can run, since the CanExecute checks read many of these properties.
            PropertyChanged += (s, e) =>
            {
                MakeBackupCommand.OnCanExecuteChanged();
                DeleteCommand.OnCanExecuteChanged();
                ShowEditDescriptionCommand.OnCanExecuteChanged();
                ReadFamiliesCommand.OnCanExecuteChanged();
                SynchronizeCommand.OnCanExecuteChanged();
                ConnectToCloudCommand.OnCanExecuteChanged();
            };
        }

        private void SetActiveLibrary(LibraryLocation libraryLocation)
        {
            // A null location is ignored. Otherwise it becomes the active library and is added to
            // the settings when no entry with the same ID exists. Settings are not saved here.
            if (libraryLocation == null) return;

            _settings.ActiveLibraryID = libraryLocation.ID;
            if (_settings.AvailableLibraries.Where(w => w.ID == libraryLocation.ID).Count() == 0)
            {
                _settings.AvailableLibraries.Add(libraryLocation);
            }

            // The workspace is cleared first, so a library without a WorkspaceId, or one whose
            // workspace is not found among the fetched workspaces, ends with no workspace
            // selected.
            SelectedWorkspace = null;
            if (libraryLocation?.WorkspaceId != null)
            {
                var workspace = WorkspaceUtility.GetWorkspaces(true)
                    .Where(w => w._id == libraryLocation.WorkspaceId).FirstOrDefault();
                if (workspace != null)
                {
                    SelectedWorkspace = workspace;
                }
            }

            // Setting the texts walks the setter chain: location selects the group, name selects
            // the active library, and the folder texts pick matching active folders.
            StorageLibraryLocationText = libraryLocation.StorageLocation;
            StorageLibraryNameText = libraryLocation.StorageName;
            FamiliesLocationText = libraryLocation.FamiliesLocations.FirstOrDefault();
            ExtraFilesLocationText = libraryLocation.ExtraFilesLocations.FirstOrDefault();
            // Refills the existing collection in place, which requires FamiliesLocations to be
            // non-null and the library's FamiliesLocations to be non-null.
            FamiliesLocations.Clear();

            foreach (var locations in libraryLocation.FamiliesLocations)
            {
                FamiliesLocations.Add(locations);
            }
        }

        public override void ViewLoaded()
        {
            if(AvailableLibraryLocations == null || AvailableLibraryLocations.Count == 0)
            {
                EnableInformationButton = EnableOptionButton = false;
                IfNullEnableOptionButton = false;
            }
            
            // OnClose runs first so that the state left from the previous session of this window
            // is saved before LoadSettings reads the configuration again.
            ResetViewsOnLoad();
            LoadSettings();
            LoadBrowserLibraryLocationConfig();
            SideOptionsVm = new OptionSelectionViewModel(this);
            // A new tree view model is created on every load and kept in _libraryTreeVM for
            // BackToMain and for the command refreshes.
            NavigationVm = new LibraryTreeViewModel(this,null);
            _libraryTreeVM = _navigationVm as LibraryTreeViewModel;
            WindowContentText = string.Empty;
        }

        private void LoadSettings()
        {
            // Every later use of _settings depends on this load, so commands that touch settings
            // need ViewLoaded or another LoadSettings call to have run first.
            Settings = _settingsRepository.Load();
            _librarySyncStatusProvider?.ResetCache();
            // Groups are built from a copy of the available libraries, so the list handed to
            // Construct is not the settings' own list.
            GroupedLibraryLocations = GroupedLibraryLocationViewModel.Construct(_settings.AvailableLibraries.Select(x => x).ToList());

            // The group is chosen by the active library's directory, then the library by its
            // storage name, each falling back to the first entry. For example, with active library
            // "B" in directory D and groups [D: A, B], group D and library B are chosen.
            var selectedLocation =
                _groupedLibraryLocations?.Find(x => x.StorageLocation == _settings.ActiveLibrary()?.StorageDirectory);
            if (selectedLocation == null)
            {
                selectedLocation = _groupedLibraryLocations?.FirstOrDefault();
            }

            var selectedName = selectedLocation?.Libraries?.Find(x => x.StorageName == _settings.ActiveLibrary()?.StorageName);
            if (selectedName == null)
            {
                selectedName = selectedLocation?.Libraries?.FirstOrDefault();
            }

            // A URL location goes through the cloud setters and anything else through the local
            // ones, so the matching setter chain chooses the active library.
            if (URLUtils.IsValidURL(selectedLocation?.StorageLocation))
            {
                StorageCloudLocationText = selectedLocation?.StorageLocation;
                StorageCloudNameText = selectedName?.StorageName;
            }
            else
            {
                StorageLibraryLocationText = selectedLocation?.StorageLocation;
                StorageLibraryNameText = selectedName?.StorageName;
            }

            // After the chain has chosen the active folders, they are copied into the text boxes
            // so the edit fields start with them.
            FamiliesLocationText = ActiveFamiliesLocation;
            ExtraFilesLocationText = ActiveExtraFilesLocation;

            OnPropertyChanged(nameof(LoadSettings));
        }

        private void LoadBrowserLibraryLocationConfig()
        {
            // A missing repository or config leaves the library type unchanged.
            _browserLibraryLocationConfig = _browserLibraryLocationRepository?.Load();
            if (_browserLibraryLocationConfig != null)
            {
                BrowserLibraryLocationType = _browserLibraryLocationConfig.BrowserLibraryType;
            }
        }

        /// <summary>
        /// Resets the views on load.
        /// </summary>
        private void ResetViewsOnLoad()
        {
            // Reuses the close logic, which saves the current library and settings only when
            // StorageFileExists reports a usable active library.
            OnClose();
        }

        private void ExecuteSelectExistingCommand(object obj)
        {
            ILibraryLocationByFileNameProvider _libraryLocationByFileNameProvider = null;
            // Local mode looks up libraries by XML file name, cloud mode by the cloud provider.
            // Both are handed to the existing-location provider.
            if (!IsCloud)
            {
                _libraryLocationByFileNameProvider = new LocalLibraryLocationProvider();
            }
            else
            {
                _libraryLocationByFileNameProvider = new CloudLibraryLocationProvider();
            }
            // The provider receives the configured libraries and the active library's directory as
            // a starting point, and a null result means nothing was chosen.
            var libraryLocation =
                _existingLibraryLocationProvider?.Provide(new LibraryLocationFromLibraryXMLProviderArgs(
                    _settings.AvailableLibraries,
                    ActiveLibraryLocation?.StorageDirectory,
                    _libraryLocationByFileNameProvider
                    ));

            if (libraryLocation != null)
            {
                LoggingUtilities.WriteToLogFile("OptionsViewModel, Line 1142");
                SetActiveLibrary(libraryLocation);
                // The new library is made active in memory and its information is loaded
                // read-only. Settings are saved later by commands such as LoadExisting or OnClose.
                GetLibraryInformation(new XmlInformationProviderArgs(libraryLocation.StorageLocation, FormState.View, Repository.Repositories.AccessType.Info));
            }
            LoggingUtilities.WriteToLogFile("OptionsViewModel, Line 1151");
        }

        private void ExecuteLoadExistingCommand(object obj)
        {
            // Saves first so that LoadSettings, which reloads from the repository, keeps the
            // library chosen by SelectExisting. ActiveLibraryLocation must not be null after the
            // reload.
            _settingsRepository.Save(_settings);
            LoadSettings();
            _libraryTreeVM?.GetStorageLocations();
            GetLibraryInformation(new XmlInformationProviderArgs(ActiveLibraryLocation.StorageLocation, FormState.View, Repository.Repositories.AccessType.Info));
            NewLibCreated = true;
        }

        private void ExecuteBrowseCommandStorageLocation(object obj)
        {
            var folderBrowser = new FolderBrowserDialog();

            // The dialog opens at the active library's directory when it exists, otherwise at its
            // default.
            if (InputOutputUtilities.DirectoryExists(ActiveLibraryLocation?.StorageDirectory))
            {
                folderBrowser.SelectedPath = ActiveLibraryLocation.StorageDirectory;
            }
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                if (InputOutputUtilities.DirectoryExists(folderBrowser.SelectedPath))
                {
                    var selectedLocation =
                    GroupedLibraryLocations?.Find(x => x.StorageLocation == folderBrowser.SelectedPath);

                    // Both branches set the text. Clearing the group when the folder matches none
                    // keeps the previous group's libraries from staying available under a new
                    // folder.
                    if (selectedLocation != null)
                    {
                        SelectedGroupedLibraryLocations = selectedLocation;
                        StorageLibraryLocationText = folderBrowser.SelectedPath;
                    }
                    else
                    {
                        SelectedGroupedLibraryLocations = null;
                        StorageLibraryLocationText = folderBrowser.SelectedPath;
                    }
                }
            }
        }

        /// <summary>
        /// Executes the connect cloud command.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void ExecuteConnectToCloud(object obj)
        {
            // Reads the entered library in ReadToCloud mode through the same CallReader path as
            // read and synchronize.
            CallReader(Models.ReaderMode.ReadToCloud);
        }

        /// <summary>
        /// Executes the make backup command.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void ExecuteMakeBackupCommand(object obj)
        {
            // Asks first, then copies the active XML file. On success the copy is added as a new
            // library that becomes active.
            if (_messageService.ShowYesNoDialog(
                    ConfigAppDomain.GetComponentDisplayName(),
                    SmartBrowserMui.GetString("messageAreYouSureYouWantToMakeBackup"),
                    MessageDialogResult.Yes,
                    null) == MessageDialogResult.Yes)
            {
                try
                {
                    var file = new FileInfo(ActiveLibraryLocation.StorageLocation);
                    // Prefix "BackUp_" is put before the file name and the extension is kept. For
                    // example, "C:\Libs\Main.xml" gives "C:\Libs\BackUp_Main.xml".
                    var fileName = Path.Combine(file.DirectoryName, "BackUp_" + Path.GetFileNameWithoutExtension(file.Name)) + file.Extension;

                    // File.Copy without overwrite throws when a backup with that name already
                    // exists. The catch below then shows the exception text.
                    File.Copy(file.FullName, fileName);
                    if (!InputOutputUtilities.FileExists(fileName))
                    {
                        _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                            string.Format(SmartBrowserMui.GetString("messageFailedToCopyFile"), ActiveLibraryLocation.StorageLocation),
                            MessageDialogResult.Ok,
                            null);
                        return;
                    }

                    // The backup gets copies of the original's folder lists, so later edits of one
                    // library's folders do not change the other's.
                    var backUp = new LibraryLocation(fileName)
                    {
                        ExtraFilesLocations = ActiveLibraryLocation?.ExtraFilesLocations?.Select(x => x)?.ToList(),
                        FamiliesLocations = ActiveLibraryLocation?.FamiliesLocations?.Select(x => x)?.ToList(),
                    };

                    // Saving and then reloading puts the backup in the grouped lists and makes the
                    // setter chain select it.
                    _settings.ActiveLibraryID = backUp.ID;
                    _settings.AvailableLibraries.Add(backUp);
                    _settingsRepository.Save(_settings);
                    LoadSettings();
                }
                catch (Exception e)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                        string.Format(SmartBrowserMui.GetString("messageUnexpectedError"), e.ToString()),
                        MessageDialogResult.Ok,
                        null);
                }
            }
        }

        /// <summary>
        /// Executes the delete command.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void ExecuteDeleteCommand(object obj)
        {
            // The confirmation names the full storage location of the active library.
            if (_messageService.ShowYesNoDialog(
                    ConfigAppDomain.GetComponentDisplayName(),
                    SmartBrowserMui.GetString("messageAreYouSure") + " " + ActiveLibraryLocation.StorageLocation + " ?",
                    MessageDialogResult.Yes,
                    null) == MessageDialogResult.Yes)
            {
                try
                {
                    // Cloud libraries are deleted through URLUtils with the location and the
                    // library ID, local ones with File.Delete.
                    if (IsCloudStorage())
                    {
                        URLUtils.DeleteFile(ActiveLibraryLocation.StorageLocation.RTrim() + ActiveLibraryLocation.ID);
                    }
                    else
                    {
                        File.Delete(ActiveLibraryLocation.StorageLocation);
                    }
                    
                    // Settings are changed only when the file can no longer be found afterwards.
                    // Otherwise a failure dialog is shown and the library stays listed.
                    if (!InputOutputUtilities.FileExists(ActiveLibraryLocation.StorageLocation))
                    {

                        // Removes every entry with that ID, and then the first remaining library,
                        // or null when none is left, becomes active.
                        _settings.AvailableLibraries.RemoveAll(x => x.ID == ActiveLibraryLocation.ID);
                        _settings.ActiveLibraryID = _settings.AvailableLibraries.FirstOrDefault()?.ID;
                        _settingsRepository.Save(_settings);
                        LoadSettings();
                        _libraryTreeVM?.GetStorageLocations();
                    }
                    else
                    {
                        _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                            string.Format(SmartBrowserMui.GetString("messageFailedToDeleteFile"), ActiveLibraryLocation.StorageLocation),
                            MessageDialogResult.Ok,
                            null);
                    }
                }
                catch (Exception e)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                        string.Format(SmartBrowserMui.GetString("messageUnexpectedError"), e.ToString()),
                        MessageDialogResult.Ok,
                        null);
                }
            }
        }

        /// <summary>
        /// Executes the show edit description command.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void ExecuteShowEditDescriptionCommand(object obj)
        {
            // Opens the active library's information in view-and-edit mode through the information
            // provider, with no further handling here.
            _xmlInformationProvider.Provide(new XmlInformationProviderArgs(ActiveLibraryLocation.StorageLocation, FormState.ViewAndEdit, Repository.Repositories.AccessType.InfoAndEdit));
        }

        public void ExecuteBrowseCommandReadFamilies(object parameter)
        {
            var folderBrowser = new FolderBrowserDialog();

            // Starts at the active families folder when it exists.
            if (InputOutputUtilities.DirectoryExists(ActiveFamiliesLocation))
            {
                folderBrowser.SelectedPath = ActiveFamiliesLocation;
            }
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                // The folder must exist and pass the write check, which shows its own message when
                // it fails.
                if (InputOutputUtilities.DirectoryExists(folderBrowser.SelectedPath) &&
                    CheckDirectoryForWritePermissions(folderBrowser.SelectedPath))
                {
                    var selectedLocation =
                        FamiliesLocations?.FirstOrDefault(x => x == folderBrowser.SelectedPath);

                    if (selectedLocation != null)
                    {
                        ActiveFamiliesLocation = selectedLocation;
                        FamiliesLocationText = folderBrowser.SelectedPath;
                    }
                    else
                    {
                        // An unknown folder clears the active families folder and is kept only in
                        // the text box, so it becomes part of a library only when CallReader runs.
                        ActiveFamiliesLocation = null;
                        FamiliesLocationText = folderBrowser.SelectedPath;
                    }
                }
            }

        }

        public void ExecuteBrowseExtraFilesLocationCommand(object parameter)
        {
            var folderBrowser = new FolderBrowserDialog();

            if (InputOutputUtilities.DirectoryExists(ActiveExtraFilesLocation))
            {
                folderBrowser.SelectedPath = ActiveExtraFilesLocation;
            }
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                if (InputOutputUtilities.DirectoryExists(folderBrowser.SelectedPath) &&
                    CheckDirectoryForWritePermissions(folderBrowser.SelectedPath))
                {
                    var selectedLocation =
                        ExtraFilesLocations?.Find(x => x == folderBrowser.SelectedPath);

                    // Unlike the families browse, a new folder becomes the active extra-files
                    // folder directly. Both branches enable Apply.
                    if (selectedLocation != null)
                    {
                        ActiveExtraFilesLocation = selectedLocation;
                        ExtraFilesLocationText = folderBrowser.SelectedPath;
                        IsApplyEnabled = true;
                    }
                    else
                    {
                        ActiveExtraFilesLocation = folderBrowser.SelectedPath;
                        ExtraFilesLocationText = folderBrowser.SelectedPath;
                        IsApplyEnabled = true;
                    }
                }
            }

        }

        private bool CanExecuteReadFamilies(object obj)
        {
            // Reading is allowed only when all entered location and name fields pass
            // IsEnteredStorageDataValid.
            return StorageFolderExist();
        }

        private void ExecuteReadFamilies(object obj)
        {
            CallReader(Models.ReaderMode.ReadWithoutSynchronization);
        }

        private bool CanExecuteSyncFamilies(object obj)
        {
            // Synchronizing needs the active library's storage to be usable and, for a cloud
            // library, the manage permission.
            return StorageFileExists() && CanManageLibrary(obj);
        }

        private bool CanExecuteConnectToCloud(object obj)
        {
            // Checks the shared name field only, so a name typed in either the local or the cloud
            // box enables connecting.
            return !string.IsNullOrEmpty(_storageLibraryNameText);
        }

        public void ExecuteSynchronizeCommand(object obj)
        {
            // Synchronization and the tree refresh run together through the app-domain task
            // executor under ModelessDomainName.
            AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                CallReader(Models.ReaderMode.ReadWithSynchronization);
                _libraryTreeVM?.GetStorageLocations();
            }, ModelessDomainName);
            // Cleared once the executor call returns, whether or not the reader has finished by
            // then.
            Settings.Create3DDwf = false;
        }

        public void CallReader(ReaderMode mode)
        {
            try
            {
                string path;
                BrowserSettings.LibraryStorageType LibraryStorageType;
                // Cloud mode overwrites the shared location field with the bucket address without
                // notification. Local mode joins folder and name, for example "C:\Libs" and "Main"
                // give "C:\Libs\Main.xml".
                if (IsCloud)
                {
                    _storageLibraryLocationText = GlobalConstants.SBApiUrl + "/buckets/" + _storageLibraryNameText;
                    path = _storageLibraryLocationText;
                    LibraryStorageType = BrowserSettings.LibraryStorageType.cloudStorage;
                }
                else
                {
                    path = Path.Combine(StorageLibraryLocationText, StorageLibraryNameText + ".xml");
                    LibraryStorageType = BrowserSettings.LibraryStorageType.localStorage;
                }
                // A library is matched by its exact storage path. Any other path, even one
                // differing only in case, creates a new LibraryLocation.
                var libraryLocation = _settings.AvailableLibraries.Find(x => x.StorageLocation == path);

                if (libraryLocation == null)
                {
                    // A new library is seeded from the text boxes, the public flag and the current
                    // LibInformation. Cloud libraries also record the selected workspace.
                    libraryLocation = new LibraryLocation(path)
                    {
                        ExtraFilesLocations = new List<string>() { ExtraFilesLocationText },
                        FamiliesLocations = new List<string>() { FamiliesLocationText },
                        StorageName = StorageLibraryNameText,
                        StorageType = LibraryStorageType,
                        IsPublic = IsPublic,
                        Image = LibInformation.Image,
                        CompanyName = LibInformation.CompanyName,
                        PersonCreated = LibInformation.PersonCreated,
                        Description = LibInformation.ShortDescription,
                        Notes = LibInformation.ModificationDescription,
                    };

                    if (IsCloud)
                    {
                        libraryLocation.WorkspaceId = _selectedWorkspace?._id;
                    }
                    // A new library's modification date is set to its creation date. A known
                    // library gets the current time, to the minute, as its modification date.
                    LibInformation.DateModified = LibInformation.DateCreated;
                }
                else
                {
                    LibInformation.DateModified = StringUtils.GetTimestampWithHoursAndMinutes(DateTime.Now);
                }
                // Counting and sizing here follow the mode. Without synchronization, and for a library
                // read from (ReadLibrary) or downloaded into (Cloud) the entered folder, they scan the
                // families text box, otherwise the active library's families folders.
                libraryLocation.NumbOfElements = GetNumberOfElements(mode);
                // Size counts only *.rfa files, while the element count above also counts *.rvt
                // files.
                libraryLocation.Size = GetFileSize(mode);

                LibInformation.StorageName = StorageLibraryNameText;
                LibInformation.NumbOfElements = (GetNumberOfElements(mode)).ToString();
                LibInformation.FileSizeBytes = $"{GetFileSizeInMB(mode)} MB";

                // An empty text box falls back to the library's first stored folder. These values
                // are what the reader receives and what the merge below adds.
                var familiesLocationText = string.IsNullOrEmpty(FamiliesLocationText) ? libraryLocation?.FamiliesLocations?.FirstOrDefault() : FamiliesLocationText;
                var extraFilesLocationText = string.IsNullOrEmpty(ExtraFilesLocationText) ? libraryLocation?.ExtraFilesLocations?.FirstOrDefault() : ExtraFilesLocationText;

                if (mode == ReaderMode.ReadWithSynchronization)
                {
                    // The status is recomputed with reset before reading, so the reader receives
                    // the current synchronization status through _librarySynchronizationStatus.
                    LibrarySynchronizationStatus = _librarySyncStatusProvider?.Provide(new LibraryStatusProviderArgs(libraryLocation, true)) ?? LibraryStatus.NonSynchronized;
                }

                var result = _libraryReader.Provide(new LibraryReaderArgs(
                    mode,
                    libraryLocation,
                    familiesLocationText,
                    extraFilesLocationText,
                    _settings,
                    _librarySynchronizationStatus,
                    _libInformation));

                // Anything other than Failed is kept. Failed leaves settings untouched, and
                // exceptions anywhere in this method are only logged.
                if (result.State != ReadStatus.Failed)
                {
                    var availableLibrary = _settings.AvailableLibraries.Find(x => x.StorageLocation == path);
                    if (availableLibrary == null)
                    {
                        _settings.AvailableLibraries.Add(libraryLocation);
                    }
                    else
                    {
                        // The folders are merged into a known library only when they are not
                        // already listed, so repeated reads add no duplicates.
                        if (!availableLibrary.FamiliesLocations.Any(x => x == familiesLocationText))
                        {
                            availableLibrary.FamiliesLocations.Add(familiesLocationText);
                        }

                        if (!availableLibrary.ExtraFilesLocations.Any(x => x == extraFilesLocationText))
                        {
                            availableLibrary.ExtraFilesLocations.Add(extraFilesLocationText);
                        }
                    }

                    if (mode == ReaderMode.ReadWithSynchronization)
                    {
                        // After a synchronizing read the status is fetched again and the families
                        // list is asked to refresh through the event aggregator.
                        LibrarySynchronizationStatus = _librarySyncStatusProvider?.Provide(new LibraryStatusProviderArgs(libraryLocation, true)) ?? LibraryStatus.NonSynchronized;
                        _eventAggregator.GetEvent<RefreshFamiliesListEvent>().Publish();
                    }

                    // The read library becomes active, settings are saved and reloaded so the
                    // setter chain shows it, and the tree is refreshed.
                    _settings.ActiveLibraryID = libraryLocation.ID;
                    _settingsRepository.Save(_settings);
                    LoadSettings();
                    _libraryTreeVM?.GetStorageLocations();

                    // A non-empty reader message is shown even when the read succeeded.
                    if (!string.IsNullOrEmpty(result.Message))
                    {
                        _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                            result.Message,
                            MessageDialogResult.Ok,
                            null);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingUtilities.WriteToLogFile(ex);
            }
        }

        /// <summary>
        /// Executes the close command.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void ExecuteCloseCommand(object obj)
        {
            // Saves through OnClose before the view is closed.
            OnClose();
            CloseView();
        }

        public void OnClose()
        {
            try
            {
                // Nothing is saved unless the active library is usable. Exceptions are logged and
                // the close goes on.
                if (StorageFileExists())
                {
                    _browserLibraryLocationRepository.Save(_browserLibraryLocationConfig);

                    _settings.ActiveLibraryID = _activeLibraryLocation.ID;
                    // Settings are saved before Create3DDwf is cleared below, so the cleared flag
                    // reaches storage only with a later save.
                    _settingsRepository.Save(_settings);

                    //quick apply these settings
                    _settings.Create3DDwf = false;
                }
            }
            catch (Exception e)
            {
                LoggingUtilities.WriteToLogFile(e);
            }
        }

        private bool StorageFileExists(object obj = null)
        {
            try
            {
                // True for a local library whose file exists, or for a cloud-typed library while
                // cloud mode is on. A cloud library with cloud mode off, and any exception, give
                // false.
                if (InputOutputUtilities.FileExists(_activeLibraryLocation?.StorageLocation) &&
                    _activeLibraryLocation?.StorageType == BrowserSettings.LibraryStorageType.localStorage)
                {
                    return true;
                }
                else if (_activeLibraryLocation?.StorageType == BrowserSettings.LibraryStorageType.cloudStorage &&
                         IsCloudStorage())
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LoggingUtilities.WriteToLogFile(e);
            }


            return false;
        }

        private bool IsCloudStorage()
        {
            // Every cloud-versus-local branch in this class goes through here, so the check rests
            // only on the IsCloud flag.
            return IsCloud;
        }

        private bool StorageFolderExist()
        {
            try
            {
                return IsEnteredStorageDataValid();

            }
            catch (Exception e)
            {
                LoggingUtilities.WriteToLogFile(e);
            }

            return false;
        }

        private bool IsEnteredStorageDataValid()
        {
            try
            {

                // A location counts as valid in cloud mode, when it is an existing folder, or when
                // it is an absolute http or https URI.
                var storageLocatonIsValid = IsCloudStorage() || InputOutputUtilities.DirectoryExists(_storageLibraryLocationText) ||
                                            (Uri.TryCreate(_storageLibraryLocationText, UriKind.Absolute, out Uri uri) &&
                                            (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps));

                var storageNameIsValid = !string.IsNullOrWhiteSpace(_storageLibraryNameText);

                // The extra-files folder is not required in cloud mode, but the families folder
                // must exist in every mode.
                var storageExtraFilesLocationIsValid = IsCloudStorage() || InputOutputUtilities.DirectoryExists(_extraFilesLocationText);

                var familiesLocationsIsValid = InputOutputUtilities.DirectoryExists(_familiesLocationText);

                return storageLocatonIsValid && storageNameIsValid && storageExtraFilesLocationIsValid &&
                       familiesLocationsIsValid;


            }
            catch
            {
                //ignored
            }

            return false;
        }

        private bool CheckDirectoryForWritePermissions(string directory)
        {
            // Shows the folder and a request to pick another one, then returns false so the browse
            // commands keep their previous values.
            if (!ApplicationData.CheckWritePermissionsInApplicationDataFolder(directory))
            {
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    string.Format(SmartBrowserMui.GetString("messageNoPermissionsForSave"), directory) + Environment.NewLine +
                    SmartBrowserMui.GetString("messageSelectAnotherFolder"),
                    MessageDialogResult.Ok,
                    null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the library information.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public void GetLibraryInformation(XmlInformationProviderArgs args)
        {
            var uiModule = args.UiMode;
            if (args.XmlInfo != null)
            {
                var repository = new RepositoryAsSimpleProvider<XmlInformation>(args.XmlInfo);
            }
            else if (IsCloudStorage())
            {
               // Cloud libraries take their information from the bucket. Local ones read the
               // XmlInformation part of the library file below.
               GetCloudBucketInformation(args);
            }
            else
            {
                // The reader loads only the XmlInformation element, the factory supplies defaults,
                // and args.Mode sets the access level.
                var information = XmlFileRepository<XmlInformation>.Create(args.Path)
                    .SetReader(new XmlPartialReader<XmlInformation>(args.Path, "XmlInformation"))
                    .SetDefaultProvider(new XmlInformationDefaultFactory())
                    .SetAccessor(args.Mode).Load();

                information.IsEmpty();
                var availableLibrary = _settings.AvailableLibraries.Find(x => x.StorageLocation == args.Path);

                if (string.IsNullOrEmpty(information.Image))
                {
                    // The library's own image is used when that file exists, otherwise the
                    // packaged default image.
                    information.Image = File.Exists(availableLibrary?.Image) ? availableLibrary?.Image : _defaultLocalImage;
                }

                // Only a library known to the settings becomes LibInformation, and its missing
                // name is filled from the active library.
                if (availableLibrary != null)
                {
                    if (string.IsNullOrEmpty(information.StorageName))
                    {
                        information.StorageName = ActiveLibraryLocation.StorageName;
                    }

                    LibInformation = information;
                }

                LibraryInformationVm.StorageName = information.StorageName;
                LibraryInformationVm.CompanyName = information.CompanyName;
                LibraryInformationVm.PersonCreated = information.PersonCreated;
                LibraryInformationVm.DateCreated = information.DateCreated;
                LibraryInformationVm.DateModified = information.DateModified;
                LibraryInformationVm.NumbOfElements = information.NumbOfElements;
                LibraryInformationVm.FileSizeBytes = information.FileSizeBytes;
                LibraryInformationVm.ModificationDescription = information.ModificationDescription;
                LibraryInformationVm.ShortDescription = information.ShortDescription;
                LibraryInformationVm.Image = information.Image;

                if (AvailableLibraryLocations != null)
                {
                    // Requires ActiveLibraryLocation to be non-null whenever the available list
                    // is. Only a matching name copies the image back to it.
                    if (ActiveLibraryLocation.StorageName == information.StorageName)
                    {
                        ActiveLibraryLocation.Image = information.Image;
                    }
                }

                // For a known library the edit fields and folder list are rebuilt from the stored
                // entry, and setting the texts walks the usual setter chain.
                if (availableLibrary != null)
                {
                    StorageLibraryNameText = information.StorageName;
                    StorageLibraryLocationText = availableLibrary.StorageDirectory;
                    FamiliesLocationText = availableLibrary.FamiliesLocations.FirstOrDefault();
                    ExtraFilesLocationText = availableLibrary.ExtraFilesLocations.FirstOrDefault();
                    FamiliesLocations = new ObservableCollection<string>();
                    foreach (var locations in availableLibrary.FamiliesLocations)
                    {
                        FamiliesLocations.Add(locations);
                    }
                }
            }
            // Raised on every branch, so a name filled in lazily by the getter is shown.
            OnPropertyChanged(nameof(StorageLibraryNameText));
        }

        public List<Workspace> GetWorkspaces()
        {
            // Both are reset first, so a failed organization request returns an empty list with no
            // workspace selected.
            Workspaces = new List<Workspace>();
            SelectedWorkspace = null;

            var orgResponse = ApiClient.GetInstance().Organizations().Fetch();

            if (orgResponse.statusCode != HttpStatusCode.OK)
            {
                return _workspaces;
            }

            // Each organization's workspaces are fetched in turn, and only workspaces allowing
            // "buckets:create" are kept. An organization whose request fails is skipped.
            foreach (Organization org in orgResponse.data)
            {
                var response = ApiClient.GetInstance().Workspaces().Get(org._id);

                if (response.success)
                {
                    Workspaces.AddRange(response.data.Where(w => w.Can("buckets:create")));
                }
            }

            // The first allowed workspace is preselected. The returned list is the same instance
            // as Workspaces.
            if (_workspaces?.Count() > 0)
            {
                SelectedWorkspace = _workspaces.FirstOrDefault();
            }

            return _workspaces;
        }

        public void SaveLibraryInformation(XmlInformationProviderArgs args)
        {
            // The image is copied first because both save branches store _imageToUpdate.
            _imageToUpdate = CopyImageToPngLocation();

            if (IsCloudStorage())
            {
                var response = SaveCloudBucketInformation();
                // In cloud mode the local XML is written only after the bucket update succeeds,
                // and with the bucket the server returned.
                if (response.success)
                {
                    SaveLocalBucketInformation(args, response.data);
                }
            }
            else
            {
                // In local mode a Bucket object is built in memory only to carry the edited fields
                // to SaveLocalBucketInformation. Its updatedAt uses the format "yyyy-MM-dd HH:mm".
                var bucket = new Bucket
                {
                    name = LibraryInformationVm.StorageName,
                    company = LibraryInformationVm.CompanyName,
                    description = LibraryInformationVm.ShortDescription,
                    notes = LibraryInformationVm.ModificationDescription,
                    updatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    image = _imageToUpdate
                };

                SaveLocalBucketInformation(args, bucket);
            }
            OnPropertyChanged(nameof(StorageLibraryNameText));
        }

        public long GetFileSize(ReaderMode mode)
        {
            long size = 0;
            var familypath = new List<string>();

            // These modes measure the families text box. Synchronization and any other mode
            // measure every families folder of the active library.
            if (mode == ReaderMode.ReadWithoutSynchronization || mode == ReaderMode.ReadLibrary || mode == ReaderMode.Cloud)
            {
                familypath.Add(FamiliesLocationText);
                
            }
            else
            {
                familypath.AddRange(ActiveLibraryLocation.FamiliesLocations);
            }

            // Sums the lengths of the *.rfa files collected from the chosen folders. Folders with
            // no such files add 0.
            familypath.CollectFilesByPattern("*.rfa").ForEach(family =>
            {
                size += new FileInfo(family).Length;
            });

            return size;
        }

        public double GetFileSizeInKB(ReaderMode mode)
        {
            // Bytes divided by 1024 and rounded to two places. For example, 1536 bytes give 1.5.
            return Math.Round(GetFileSize(mode) / 1024F, 2);
        }

        public double GetFileSizeInMB(ReaderMode mode)
        {
            // Divided by 1024 twice and rounded to two places. For example, 5,242,880 bytes give
            // 5, which CallReader shows as "5 MB".
            return Math.Round(GetFileSize(mode) / 1024F / 1024F, 2);
        }

        public int GetNumberOfElements(ReaderMode mode)
        {
            // Same mode split as GetFileSize, but the count adds *.rfa and *.rvt files, so count
            // and size can cover different file sets.
            if (mode == ReaderMode.ReadWithoutSynchronization || mode == ReaderMode.ReadLibrary || mode == ReaderMode.Cloud)
            {
              return FamiliesLocationText.CollectFilesByPattern("*.rfa").Count + FamiliesLocationText.CollectFilesByPattern("*.rvt").Count;
            }

            return ActiveLibraryLocation.FamiliesLocations.CollectFilesByPattern("*.rfa").Count +
                   ActiveLibraryLocation.FamiliesLocations.CollectFilesByPattern("*.rvt").Count;
        }

        private void ExecuteRemoveFoldersFromLibrary(object obj)
        {
            // Without a parameter the command does nothing. A folder is removed only when the
            // parameter text matches an entry in FamiliesLocations.
            if (obj == null && (FamiliesLocations?.Count ?? 0) <= 1) return;

            var selectedLocation =
                _settings.AvailableLibraries.Find(x => x.StorageName == StorageLibraryNameText);

            var locationToRemove = FamiliesLocations.FirstOrDefault(x => x == obj?.ToString());
            if (locationToRemove == null)
            {
                return;
            }

            // Removes the folder from the stored library found by name and from the shown list,
            // and enables Apply. Settings are saved later.
            selectedLocation?.FamiliesLocations.Remove(locationToRemove);
            FamiliesLocations.Remove(locationToRemove);
            IsApplyEnabled = true;
        }

        private void ExecuteAddFoldersFromLibrary(object obj)
        {
            // Adding is blocked for an empty path and while either validation message is shown.
            if (string.IsNullOrEmpty(AdditionalFolderNameText) ||
                LocationExistValidationVisibility == Visibility.Visible ||
                ElementsExistValidationVisibility == Visibility.Visible) return;

            var selectedLocation =
                _settings.AvailableLibraries.Find(x => x.StorageName == StorageLibraryNameText);

            var locationAlreadyAdded =
                FamiliesLocations?.FirstOrDefault(x => x == AdditionalFolderNameText);

            // A duplicate shows its last path segment in the message and clears the text instead
            // of adding it.
            if (locationAlreadyAdded != null)
            {
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                string.Format(SmartBrowserMui.GetString("messageFolderIsAlreadyAdded"),
                    Path.GetFileNameWithoutExtension(AdditionalFolderNameText)),
                MessageDialogResult.Ok,
                null);
                AdditionalFolderNameText = null;
                return;
            }

            // Added both to the stored library found by name, when one exists, and to the shown
            // list. Settings are saved later.
            selectedLocation?.FamiliesLocations.Add(AdditionalFolderNameText);
            FamiliesLocations.Add(AdditionalFolderNameText);

            AdditionalFolderNameText = null;
            IsApplyEnabled = true;
        }

        private void ExecuteBrowseAdditionalFolderCommand(object obj)
        {
            var folderBrowser = new FolderBrowserDialog();

            // Starts at the typed folder when it exists. The chosen folder only fills the text,
            // and Add stores it.
            if (InputOutputUtilities.DirectoryExists(AdditionalFolderNameText))
            {
                folderBrowser.SelectedPath = AdditionalFolderNameText;
            }

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                if (InputOutputUtilities.DirectoryExists(folderBrowser.SelectedPath) &&
                    CheckDirectoryForWritePermissions(folderBrowser.SelectedPath))
                {
                    AdditionalFolderNameText = folderBrowser.SelectedPath;
                }
            }
        }

        private void ExecuteRemoveLibraryFromList(object obj)
        {
            // Cloud libraries are removed with RemoveLibraryFromCloud instead. The question
            // defaults to No.
            if (IsCloudStorage()) return;

            if (_messageService.ShowYesNoDialog(
                ConfigAppDomain.GetComponentDisplayName(),
                string.Format(SmartBrowserMui.GetString("messageDoYouWantToRemoveFromListLocal"), ActiveLibraryLocation.StorageName, GetProductName(BrowserType)),
                MessageDialogResult.No,
                null) == MessageDialogResult.Yes)
            {
                // The path is rebuilt exactly as CallReader builds it. Only the list entry is
                // removed, and the XML file stays on disk.
                var libname = Path.Combine(StorageLibraryLocationText, StorageLibraryNameText + ".xml");
                var selected = _settings.AvailableLibraries.Find(x => x.StorageLocation == libname);
                _settings.AvailableLibraries.Remove(selected);

                if (_settings.AvailableLibraries.Count() == 0)
                {
                    EnableInformationButton = EnableOptionButton = false;
                }
                // OnClose saves settings only when the active library is still usable. The tree
                // and the buckets list are refreshed either way.
                OnClose();
                _libraryTreeVM?.GetStorageLocations();
                _eventAggregator.GetEvent<BucketsListViewEvent>().Publish();
            }
        }

        private void ExecuteRemoveLibraryFromCloud(object obj)
        {
            // Only runs in cloud mode, and the question defaults to No.
            if (!IsCloudStorage()) return;
            
            if (MessageService.ShowYesNoDialog(
                    ConfigAppDomain.GetComponentDisplayName(),
                    string.Format(SmartBrowserMui.GetString("messageAreYouSureYouWantToRemoveFromCloud"), ActiveLibraryLocation.StorageName),
                    MessageDialogResult.No,
                    null) == MessageDialogResult.Yes)
            {
                var name = StorageCloudNameText;
                var selected = _settings.AvailableLibraries.Find(x => x.StorageName == name);

                // Requires a library with the typed cloud name. A cloud-typed one has its bucket
                // deleted by ID and is then removed from the list.
                if (selected.StorageType == LibraryStorageType.cloudStorage)
                {
                    BucketClient.GetInstance().Delete(selected.ID);
                    _settings.AvailableLibraries.Remove(selected);

                    OnClose();
                    _libraryTreeVM?.GetStorageLocations();
                    _eventAggregator.GetEvent<BucketsListViewEvent>().Publish();
                }
            }
        }

        public bool CanManageLibrary(object obj = null)
        {
            // In cloud mode a known cloud library needs "manage" among the permissions returned
            // for its ID, and no permission data gives false. Local mode and unknown names give
            // true.
            if (IsCloudStorage())
            {
                var name = StorageCloudNameText;
                var selected = _settings.AvailableLibraries.Find(x => x.StorageName == name);

                if (selected != null && selected.StorageType == LibraryStorageType.cloudStorage)
                {
                    var result = BucketClient.GetInstance().GetPermissions(selected.ID).data;
                    return result?.Where(w => w.Equals("manage")).Any() ?? false;
                }
            }

            return true;
        }

        private void OnLogin(EvriTra.SmartBrowser.Common.Cloud.Models.User user)
        {
            IsLoggedIn = true;
        }

        private void OnLogout()
        {
            IsLoggedIn = false;
        }

        private void GetCloudBucketInformation(XmlInformationProviderArgs args)
        {
            // A new information view model is created on every call, so earlier cloud values are
            // never mixed in.
            LibraryInformationVm = new XmlInformationViewModel();
            // Bucket reads go through a cache whose items have a sliding expiration of 180
            // seconds.
            var client = new CachedBucketClient(BucketClient.GetInstance(),
                MemoryCacheManager.Cache.GetInstance()
                .SetCacheItemSettings(MemoryCacheManager.CacheItemSettings.GetInstance().SetSlidingExpiration(TimeSpan.FromSeconds(180))));

            // Unlike the local branch, availableLibrary must be non-null here, because its ID is
            // read for the request below.
            var availableLibrary = _settings.AvailableLibraries.Find(x => x.StorageLocation == args.Path);
            if (availableLibrary != null)
            {
                StorageLibraryNameText = availableLibrary.StorageName;
                StorageLibraryLocationText = availableLibrary.StorageDirectory;
                FamiliesLocationText = availableLibrary.FamiliesLocations.FirstOrDefault();
                ExtraFilesLocationText = availableLibrary.ExtraFilesLocations.FirstOrDefault();
                FamiliesLocations = new ObservableCollection<string>();
                foreach (var locations in availableLibrary.FamiliesLocations)
                {
                    FamiliesLocations.Add(locations);
                }
            }

            var discResponse = client.Get(availableLibrary.ID);
            if (discResponse.success)
            {
                Bucket bucket = discResponse.data;

                // The creator's email stands in for the person, and dates are reformatted to
                // "yyyy-MM-dd HH:mm". Missing storage data counts as zero.
                LibraryInformationVm.StorageName = bucket.name;
                LibraryInformationVm.CompanyName = bucket.company;
                LibraryInformationVm.PersonCreated = bucket.founder.email;
                LibraryInformationVm.DateCreated = DateTime.Parse(bucket.createdAt).ToString("yyyy-MM-dd HH:mm");
                LibraryInformationVm.DateModified = DateTime.Parse(bucket.updatedAt).ToString("yyyy-MM-dd HH:mm");
                LibraryInformationVm.NumbOfElements = (bucket.storage?.objectCount ?? 0).ToString();
                // For example, 3,145,728 used bytes give "3 MB".
                LibraryInformationVm.FileSizeBytes =
                    $"{Math.Round((bucket.storage?.spaceUsed ?? 0) / 1024F / 1024F, 2)} MB";
                LibraryInformationVm.ShortDescription = bucket.description;
                LibraryInformationVm.ModificationDescription = bucket.notes;
                LibraryInformationVm.Image = bucket.image;
            }
        }

        private ApiResponse<Bucket> SaveCloudBucketInformation()
        {
            var bucketClient = BucketClient.GetInstance();
            var activeLibrary = ActiveLibraryLocation;
            // Fetches the bucket, overwrites the edited fields, sets the cover from the view
            // model's image and updates. If the fetch fails, its failed response is returned
            // unchanged.
            var discResponse = bucketClient.Get(activeLibrary.ID);
            if (discResponse.success)
            {
                Bucket bucket = discResponse.data;
                bucket.name = LibraryInformationVm.StorageName;
                bucket.company = LibraryInformationVm.CompanyName;
                bucket.description = LibraryInformationVm.ShortDescription;
                bucket.notes = LibraryInformationVm.ModificationDescription;
                bucket.image = _imageToUpdate;

                bucketClient.SetCover(activeLibrary.ID, LibraryInformationVm.Image);
                discResponse = bucketClient.Update(bucket);
            }

            return discResponse;
        }

        private void SaveLocalBucketInformation(XmlInformationProviderArgs args, Bucket bucket)
        {
            if (IsCloudStorage())
            {
                // In cloud mode the local copy goes to the first extra-files folder. For example,
                // "C:\Lib\Extra" and "Main" give "C:\Lib\Extra\Main.xml".
                args.Path = ActiveLibraryLocation.ExtraFilesLocations[0] + "\\" + ActiveLibraryLocation.StorageName +
                            ".xml";
            }

            var uiModule = args.UiMode;
            if (args.XmlInfo != null)
            {
                // When XmlInfo is supplied, nothing is written.
                var repository = new RepositoryAsSimpleProvider<XmlInformation>(args.XmlInfo);
                return;
            }

            var repos = XmlFileRepository<XmlInformation>.Create(args.Path)
                .SetReader(new XmlPartialReader<XmlInformation>(args.Path, "XmlInformation"))
                .SetDefaultProvider(new XmlInformationDefaultFactory())
                .SetAccessor(args.Mode);
            var information = repos.Load();

            information.IsEmpty();
            information.StorageName = bucket.name;
            // Size and count use the synchronization mode, so they are taken from all families
            // folders of the active library.
            information.FileSizeBytes = $"{GetFileSizeInMB(ReaderMode.ReadWithSynchronization)} MB";
            information.NumbOfElements = (GetNumberOfElements(ReaderMode.ReadWithSynchronization)).ToString();
            information.CompanyName = bucket.company;
            information.ShortDescription = bucket.description;
            information.ModificationDescription = bucket.notes;
            information.DateModified = bucket.updatedAt;
            information.Image = _imageToUpdate;

            // The active library is updated in memory only. Settings are saved later by OnClose or
            // another save.
            ActiveLibraryLocation.OriginalStorageLocation = args.Path;
            ActiveLibraryLocation.StorageName = bucket.name;
            ActiveLibraryLocation.Image = _imageToUpdate;

            repos.Save(information);
        }

        public void LoadRemoveOnBack()
        {
            string xmlPath = StorageLibraryLocationText;
            // The first library whose path equals the location text, or whose families folders
            // contain it, is removed. If none matches, the list stays the same.
            LibraryLocation libraryToRemove = _settings.AvailableLibraries.Find(x =>x.StorageLocation == xmlPath || x.FamiliesLocations.Contains(xmlPath));
          
            _settings.AvailableLibraries.Remove(libraryToRemove);
            OnClose();
            _libraryTreeVM?.GetStorageLocations();
        }

        public void CheckForUpdate(bool reset = false)
        {
            try
            {
                // reset is passed to the provider. Any exception keeps the previous status.
                LibrarySynchronizationStatus = _librarySyncStatusProvider?.Provide(new LibraryStatusProviderArgs(_activeLibraryLocation, reset)) ?? LibraryStatus.NonSynchronized;
            }
            catch(Exception)
            {
                //ignore
            }
        }

        public string CopyImageToPngLocation()
        {
            string regularLocation = LibraryInformationVm.Image;
            // Requires the active library to have at least one extra-files folder.
            string updatedLocation = ActiveLibraryLocation.ExtraFilesLocations[0];
            string pngPath = updatedLocation + "\\" + Path.GetFileName(regularLocation);

            // A missing image gives null, and the savers then store null as the image.
            if (!File.Exists(regularLocation))
            {
                return null;
            }
            else if (Path.GetDirectoryName(regularLocation) != updatedLocation)
            {
                //copy information xml image to png location
                if (!File.Exists(pngPath))
                {
                    // An image from another folder is copied into the first extra-files folder.
                    // For example, "D:\pics\logo.png" is copied to "C:\Lib\Extra\logo.png" and
                    // that path is returned.
                    File.Copy(regularLocation, pngPath);
                    return pngPath;
                }

                // When a file with that name already exists there, the original path is returned
                // and the existing copy is left as it is.
                return regularLocation;
            }
            else
            {
                return regularLocation;
            }
        }

        public string GetProductName(SmartBrowserType smartBrowserType)
        {
            // Used in the confirmation shown before a local library is removed from the list.
            if (smartBrowserType == SmartBrowserType.CloudRevitPro)
            {
                return "Smart Browser + Cloud";
            }
            return "Smart Browser";
        }

    }
}

/*
 * Drives a library browser window: it holds the bucket selector, the library repository view
 * models shown as cards, the selected repository, and the view models for the main, bottom and
 * left panels. Library data comes from the library configuration provider and the bucket filters,
 * passes through UpdateLibraryList and lands in FamilyRepositories; a change of selection is saved
 * as the active library and published as FamiliesRepositoryChangedEvent. Most behaviour is driven
 * by events. The constructor subscribes handlers on the shared event aggregator before it builds
 * the commands and refreshes authentication, and those handlers reload libraries, toggle Loaded
 * and rebuild the list. Search text is debounced and then either runs a quick family search or
 * filters the library list, depending on which view model fills the main panel.
 */
using Prism.Events;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.Repository.Repositories.Interfaces;
using System.Collections.ObjectModel;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.DAL.BucketGroupSelector;
using EvriTra.SmartBrowser.DAL.BrowserSettingsRepository;
using EvriTra.SmartBrowser.DAL.LibraryDownloader;
using EvriTra.SmartBrowser.DAL.LibraryDownloader.Interface;
using DownloadController = EvriTra.SmartBrowser.DAL.LibraryDownloader.DownloadController;
using EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud;
using EvriTra.SmartBrowser.DAL.FamilyManagers;
using EvriTra.SmartBrowser.DAL.XmlLibraryStatusProviders;
using EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Wrappers;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.Utilities;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.Interfaces;
using EvriTra.SmartBrowser.Common.Cloud.Events;
using EvriTra.Common.Events.ExternalApplication;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters;
using EvriTra.Repository.Data.Factory.Implemantations;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.ModelValueGetters;
using System.Linq.Expressions;
using EvriTra.Repository;
using EvriTra.Common.Excecutors.Interfaces;
using EvriTra.Common.Excecutors.Debouncers;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.ElementExtentions;
using EvriTra.CommonControls.UI.ViewLayoutManagement;
using EvriTra.Common.Excecutors;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using System.Windows;
using System;
using EvriTra.CommonControls.UI.DialogService;
using System.Linq;
using EvriTra.SmartBrowser.Mui;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Input;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using System.Threading.Tasks;
using EvriTra.SmartBrowser.UI.Views.Login;
using EvriTra.SmartBrowser.UI.Views.OptionsView;
using System.Collections.Generic;
using EvriTra.SmartBrowser.UI.Views;
using System.Runtime.CompilerServices;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
	public class SmartBrowserMainViewModel : ViewModelBase
	{
		private bool _isFamilyView;
		private bool _isAvailableLibrariesEmpty;
		private string _searchPhrase;
		private IMessageDialogService _messageDialogService;
		private IProgressReportService _progressDialogService;
		private IExecutor<System.Action> _taskExecutor;
		private IEventAggregator _eventAggregator;
		private IViewLayoutManager _viewLayoutManager;
		private DocumentContainer _docH;
		private string _openedFamilyName;
		private IDownloadLibrary _downloadLibrary;
		private LoginViewModel _loginVm;
		private OptionsMainViewModel _localVm;
		private CompanyLibraryRepositoryViewModel _companyVm;
		private ISmartBrowserLibraresConfigurationProvider _browserLibraryConfigProvider;
		private IFamiliesXmlLibraryRepositoryFactory _familiesXmlLibraryRepositoryFactory;
		private IXmlLibrarySynchronizationStatusProvider _xmlLibrarySynchronizationStatusProvider;
		private IModifyFamiliesInvoker _modifyFamiliesInvoker;
		private LibraryRepositoryViewModel _selectedFamilyRepository;
		private string _browserActiveLibraryId;
		private ObservableCollection<LibraryRepositoryViewModel> _familyRepositories;
		private ILibraryElementsNumbererAsync _libraryElementsNumberer;
		public CloudReader cloudReader;
		public BucketFilter BucketFilter;
		public FavoriteBucketFilter FavoriteBucketFilter;
		private BucketSelector _bucketSelector;
		private IMainControlViewModel _mainControlVm;
		private IDownControlViewModel _downControlVm;
		private ILeftPanelViewModel _leftPanelVm;
		private Visibility _hideOnDefault;
		private BucketListViewModel _bucketListView;
		private Ga4Config _ga4Config;
		private SmartBrowserType _browserType;
		/// <summary>
		/// Both search routes in SearchPhrase go through this one debouncer instance.
		/// </summary>
		private Debouncer _searchDebouncer = new Debouncer(400);
		/// <summary>
		/// Starts true; FamiliesLibraryLoadingStarted sets it to false, and FamilyLoadingFinished
		/// or a logout sets it back to true.
		/// </summary>
		private bool _loaded = true;
		/// <summary>
		/// Both default to Collapsed; InitializeHideButtons changes them for every browser type
		/// except BrowserCloud.
		/// </summary>
		private Visibility _favoriteButtonVisibility = Visibility.Collapsed;
		private Visibility _hideBackButtonOnDefault = Visibility.Collapsed;

		public SmartBrowserType BrowserType
		{
			get
			{
				return _browserType ;
			}
			set
			{
				SetProperty(ref _browserType, value, "BrowserType");
			}
		}

		public bool IsFamilyView
		{
			get
			{
				return _isFamilyView ;
			}
			set
			{
				SetProperty(ref _isFamilyView, value, "IsFamilyView");
			}
		}

		public bool IsAvailableLibrariesEmpty
		{
			get
			{
				return _isAvailableLibrariesEmpty ;
			}
			set
			{
				SetProperty(ref _isAvailableLibrariesEmpty, value, "IsAvailableLibrariesEmpty");
			}
		}

		/// <summary>
		/// Only the "local" bucket view can report an empty library list; any other view always
		/// sets the flag to false. When the configuration is missing, null is passed to the
		/// emptiness check.
		/// </summary>
		private void SetAvailableLibrariesExistence()
		{
			var isEmpty = false;
			if (BucketSelector.IsView("local"))
			{
				BrowserLibrariesConfiguration configuration = _browserLibraryConfigProvider.Provide();
				isEmpty = CollectionUtils.IsNullOrEmptyIList(configuration?.AvailableLibraries);
			}
			IsAvailableLibrariesEmpty = isEmpty;
		}

		public string SearchPhrase
		{
			get
			{
				return _searchPhrase ;
			}
			set
			{
				SetProperty(ref _searchPhrase, value, "SearchPhrase");
				// Setting null stores the value without starting a search. ShowBucketsListView
				// relies on this to clear the text quietly, while ClearSearch assigns an empty
				// string, which does start a debounced refresh.
				if (value != null)
				{
					// When the family list fills the main panel, the text searches families.
					// Otherwise it filters the library cards.
					if (MainControlVm is FamilyListViewModel)
					{
						_searchDebouncer.Debounce(ShortSearch);
						return;
					}
					_searchDebouncer.Debounce(UpdateLibraryList);
				}
			}
		}

		public IMessageDialogService MessageDialogService
		{
			get
			{
				return _messageDialogService ;
			}
			set
			{
				_messageDialogService = value;
			}
		}

		public IProgressReportService ProgressDialogService
		{
			get
			{
				return _progressDialogService ;
			}
			set
			{
				_progressDialogService = value;
			}
		}

		public IExecutor<System.Action> TaskExecutor
		{
			get
			{
				return _taskExecutor ;
			}
			set
			{
				_taskExecutor = value;
			}
		}

		public IEventAggregator EventAggregator
		{
			get
			{
				return _eventAggregator ;
			}
			set
			{
				_eventAggregator = value;
			}
		}

		public IViewLayoutManager ViewLayoutManager
		{
			get
			{
				return _viewLayoutManager ;
			}
			set
			{
				_viewLayoutManager = value;
			}
		}

		public DocumentContainer DocH
		{
			get
			{
				return _docH ;
			}
			private set
			{
				_docH = value;
			}
		}

		public string OpenedFamilyName
		{
			get
			{
				return _openedFamilyName ;
			}
			set
			{
				SetProperty(ref _openedFamilyName, value, "OpenedFamilyName");
				// Breadcrumb is computed from OpenedFamilyName, so its change is raised here as
				// well.
				OnPropertyChanged("Breadcrumb");
			}
		}

		public string Breadcrumb
		{
			get
			{
				// Empty or null parts are dropped before joining. For example, a bucket label
				// "Local" with an opened name "Doors" gives "Local / Doors". With no opened name
				// it gives just "Local", and when both parts are empty the result is an empty
				// string.
				string[] parts = new string[]
				{
					BucketSelector.SelectedBucket.label,
					OpenedFamilyName
				}.Where(delegate(string part)
				{
					return !string.IsNullOrEmpty(part);
				}).ToArray();
				if (parts.Length == 1)
				{
					return parts[0];
				}
				return string.Join(" / ", parts);
			}
		}

		public RelayCommand BackCommand { get; private set; }

		public RelayCommand LogoutCommand { get; private set; }

		public RelayCommand LoginWindowCommand { get; private set; }

		public RelayCommand ShowTestAnalysis { get; private set; }

		public RelayCommand ShowOptionsCommand { get; private set; }

		public RelayCommand SearchCommand { get; private set; }

		public RelayCommand DownloadCloudLibrary { get; private set; }

		public ICommand SortMarkLibraryCommand { get; private set; }

		public FamilyListViewModel FamiliesListVM { get; private set; }

		public FamiliesTreeViewModel FamiliesTreeViewVM { get; private set; }

		public SelectedFamilyViewModel SelectedFamilyVM { get; private set; }

		public FamilySearchViewModel FamilySearchVM { get; private set; }

		public FavoritesViewModel FavoritesVM { get; private set; }

		public GraphicalAnalysisViewModel GraphicalAnalysisVm { get; private set; }

		public LibraryRepositoryViewModel SelectedFamilyRepository
		{
			get
			{
				return _selectedFamilyRepository ;
			}
			set
			{
				// Assigning the same instance does nothing. To republish an unchanged selection,
				// the code calls SetSelectedFamilyRepository directly.
				if (_selectedFamilyRepository != value)
				{
					SetSelectedFamilyRepository(value);
				}
			}
		}

		/// <summary>
		/// Order matters here: the field is stored first, the choice is then saved as the active
		/// library in the configuration, and only then is it published. Subscribers may receive
		/// null, and a null selection is passed to SetActive as a null location.
		/// </summary>
		private void SetSelectedFamilyRepository(LibraryRepositoryViewModel libraryRepositoryViewModel)
		{
			SetProperty(ref _selectedFamilyRepository, libraryRepositoryViewModel, "SelectedFamilyRepository");
			_browserLibraryConfigProvider?.SetActive(_selectedFamilyRepository?.LibLocation);
			_eventAggregator.GetEvent<FamiliesRepositoryChangedEvent>().Publish(_selectedFamilyRepository);
		}

		public ObservableCollection<LibraryRepositoryViewModel> FamilyRepositories
		{
			get
			{
				return _familyRepositories ;
			}
			set
			{
				SetProperty(ref _familyRepositories, value, "FamilyRepositories");
			}
		}

		public BucketSelector BucketSelector
		{
			get
			{
				return _bucketSelector ;
			}
			set
			{
				SetProperty(ref _bucketSelector, value, "BucketSelector");
			}
		}

		public bool Loaded
		{
			get
			{
				return _loaded ;
			}
			set
			{
				// Unlike the SetProperty-based setters, this raises the change notification on
				// every assignment, even when the value is unchanged.
				_loaded = value;
				OnPropertyChanged("Loaded");
			}
		}

		public string LoggedinEmail
		{
			get
			{
				// Returns null when no user is logged in, so the binding shows nothing.
				if (SBApi.CurrentUser == null)
				{
					return null;
				}
				return SBApi.CurrentUser.email;
			}
		}

		public bool IsLoggedMode
		{
			get
			{
				// Read live from the API client. OnLogin and OnLogout raise the change
				// notification for it, because nothing else does.
				return SBApi.IsLoggedIn;
			}
		}

		public IMainControlViewModel MainControlVm
		{
			get
			{
				return _mainControlVm ;
			}
			set
			{
				SetProperty(ref _mainControlVm, value, "MainControlVm");
			}
		}

		public IDownControlViewModel DownControlVm
		{
			get
			{
				return _downControlVm ;
			}
			set
			{
				SetProperty(ref _downControlVm, value, "DownControlVm");
			}
		}

		public ILeftPanelViewModel LeftPanelVm
		{
			get
			{
				return _leftPanelVm ;
			}
			set
			{
				SetProperty(ref _leftPanelVm, value, "LeftPanelVm");
			}
		}

		public Visibility FavoriteButtonVisibility
		{
			get
			{
				return _favoriteButtonVisibility ;
			}
			set
			{
				SetProperty(ref _favoriteButtonVisibility, value, "FavoriteButtonVisibility");
			}
		}

		public Visibility HideOnDefault
		{
			get
			{
				return _hideOnDefault ;
			}
			set
			{
				SetProperty(ref _hideOnDefault, value, "HideOnDefault");
			}
		}

		public Visibility HideBackButtonOnDefault
		{
			get
			{
				return _hideBackButtonOnDefault ;
			}
			set
			{
				SetProperty(ref _hideBackButtonOnDefault, value, "HideBackButtonOnDefault");
			}
		}

		public ApiClient SBApi { get; set; }

		public SmartBrowserMainViewModel(SmartBrowserType browserType, IEventAggregator eventAggregator, IExecutor<System.Action> taskExecutor, DocumentContainer docH, IMessageDialogService messageDialogService, IProgressReportService progressDialogService, OptionsMainViewModel localVm, CompanyLibraryRepositoryViewModel companyVm, ISmartBrowserLibraresConfigurationProvider browserLibraryConfigProvider, IFamiliesXmlLibraryRepositoryFactory familiesXmlLibraryRepositoryFactory, IXmlLibrarySynchronizationStatusProvider xmlLibrarySynchronizationStatusProvider, FamiliesTreeViewModel familiesOrganizationVM, FamilyListViewModel familiesListVM, SelectedFamilyViewModel selectedFamilyVM, FamilySearchViewModel familySearchVM, IModifyFamiliesInvoker modifyFamiliesInvoker, ILibraryElementsNumbererAsync libraryElementsNumberer, LoginViewModel loginVm, FavoritesViewModel favoritesVM, BucketSelector bucketSelector, ApiClient sbApi, IViewLayoutManager viewLayoutManager)
		{
			_browserType = browserType;
			_eventAggregator = eventAggregator;
			_taskExecutor = taskExecutor;
			_docH = docH;
			_messageDialogService = messageDialogService;
			_progressDialogService = progressDialogService;
			_loginVm = loginVm;
			_localVm = localVm;
			_companyVm = companyVm;
			_browserLibraryConfigProvider = browserLibraryConfigProvider;
			_familiesXmlLibraryRepositoryFactory = familiesXmlLibraryRepositoryFactory;
			_xmlLibrarySynchronizationStatusProvider = xmlLibrarySynchronizationStatusProvider;
			FamiliesTreeViewVM = familiesOrganizationVM;
			FamiliesListVM = familiesListVM;
			SelectedFamilyVM = selectedFamilyVM;
			FamilySearchVM = familySearchVM;
			FavoritesVM = favoritesVM;
			_modifyFamiliesInvoker = modifyFamiliesInvoker;
			_libraryElementsNumberer = libraryElementsNumberer;
			cloudReader = new CloudReader();
			BucketFilter = new BucketFilter();
			FavoriteBucketFilter = new FavoriteBucketFilter();
			// The bucket list view model receives this instance before BucketSelector and SBApi
			// are assigned, so both are still null while it is being constructed.
			_bucketListView = new BucketListViewModel(this, _eventAggregator, BucketFilter, favoritesVM, localVm, viewLayoutManager);
			MainControlVm = _bucketListView;
			BucketSelector = bucketSelector;
			SBApi = sbApi;
			// The subscriptions are in place before RefreshAuth runs, and SBApi must already be
			// assigned for that call.
			SubscribeEvents();
			InitializeCommands();
			SBApi.RefreshAuth();
			InitializeHideButtons();
		}

		private void SubscribeEvents()
		{
			// OnLogoutEvent has two handlers. LoginFailure clears the loading state, and OnLogout
			// refreshes the login properties and rebuilds the view.
			_eventAggregator.GetEvent<ModifyFamiliesChangedEvent>().Subscribe(InvokeModifyFamilies);
			_eventAggregator.GetEvent<AddFamiliesToExistingJobChangedEvent>().Subscribe(InvokeAddFamiliesToModify);
			_eventAggregator.GetEvent<ReloadCurrentLibraryChangedEvent>().Subscribe(ReloadCurrentLibRepository);
			_eventAggregator.GetEvent<FamiliesLibraryLoadingStartedEvent>().Subscribe(FamiliesLibraryLoadingStarted);
			_eventAggregator.GetEvent<FamilyLoadingFinishedEvent>().Subscribe(FamilyLoadingFinished);
			_eventAggregator.GetEvent<MainVisibilityChangedEvent>().Subscribe(ViewLoaded);
			_eventAggregator.GetEvent<LoginCommandEvent>().Subscribe(LoginCommand);
			_eventAggregator.GetEvent<RefreshBucketListEvent<bool>>().Subscribe(RefreshBucketList);
			_eventAggregator.GetEvent<OnLoginEvent<User>>().Subscribe(OnLogin);
			_eventAggregator.GetEvent<OnLogoutEvent>().Subscribe(LoginFailure);
			_eventAggregator.GetEvent<OnLogoutEvent>().Subscribe(OnLogout);
			_eventAggregator.GetEvent<BucketsListViewEvent>().Subscribe(ResetOpenedFamily);
			_eventAggregator.GetEvent<RefreshFamiliesListEvent>().Subscribe(RefreshFamiliesList);
			_eventAggregator.GetEvent<ClearSearchEvent>().Subscribe(ClearSearch);
		}

		private void InitializeHideButtons()
		{
			// Visibility defaults to Visible, so a BrowserCloud browser ends with HideOnDefault
			// Visible and the favorite and back buttons Collapsed. Every other type gets
			// HideOnDefault and the favorite button Collapsed, with the back button Visible.
			if (_browserType != SmartBrowserType.BrowserCloud)
			{
				HideOnDefault = Visibility.Collapsed;
				FavoriteButtonVisibility = Visibility.Collapsed;
				HideBackButtonOnDefault = Visibility.Visible;
			}
		}

		private void InitializeCommands()
		{
			ShowTestAnalysis = new RelayCommand(ExecuteShowTestAnalysis);
			BackCommand = new RelayCommand(ExecuteBackCommand);
			LogoutCommand = new RelayCommand(ExecuteLogoutCommand);
			LoginWindowCommand = new RelayCommand(ExecuteLoginWindowCommand);
			ShowOptionsCommand = new RelayCommand(ExecuteShowOptionsCommand);
			SearchCommand = new RelayCommand(ExecuteSearchCommand);
			// Uses AsyncCommand because its handler returns a Task.
			SortMarkLibraryCommand = new AsyncCommand(ExecuteSortMarkLibraryCommand);
			DownloadCloudLibrary = new RelayCommand(ExecuteDownloadCloudLibrary);
		}

		public override void ViewLoaded()
		{
			try
			{
				// The active library ID is captured before the else branch clears the selection.
				// UpdateLibraryList then uses it to select the same library again.
				_browserActiveLibraryId = SelectedFamilyRepository?.LibLocation?.ID;
				if (MainControlVm is FamilyListViewModel)
				{
					// With the family list open, the current library is reloaded and a pending
					// quick search is run again. Otherwise the library cards are reset, and
					// clearing the selection publishes a null repository.
					_eventAggregator.GetEvent<ReloadCurrentLibraryChangedEvent>().Publish();
					if (!string.IsNullOrEmpty(_searchPhrase))
					{
						ShortSearch();
					}
				}
				else
				{
					FamilyRepositories = null;
					SetAvailableLibrariesExistence();
					SelectedFamilyRepository = null;
				}
				UpdateLibraryList();
			}
			catch (Exception ex)
			{
				// Any failure is logged and swallowed, so event handlers that call this method
				// never see an exception.
				LoggingUtilities.WriteToLogFile(ex);
			}
		}

		/// <summary>
		/// Returns true only when the selected repository's ID is among the configured available
		/// libraries. The result is also stored in FamiliesListVM.CanModifyFamilies, which
		/// InvokeModifyFamilies checks. The configuration, its list and SelectedFamilyRepository
		/// are dereferenced directly, so none of them can be null here.
		/// </summary>
		public bool CanModifyFamily()
		{
			BrowserLibrariesConfiguration configuration = _browserLibraryConfigProvider.Provide();
			LibraryLocation location = configuration.AvailableLibraries.Find((LibraryLocation x) => x.ID == SelectedFamilyRepository.LibLocation.ID);
			FamiliesListVM.CanModifyFamilies = location != null;
			return FamiliesListVM.CanModifyFamilies;
		}

		/// <summary>
		/// Rebuilds the library cards from scratch. The local view reads the configured libraries,
		/// the favorites view reads FavoriteBucketFilter, and any other bucket runs BucketFilter
		/// with the search phrase. Afterwards it may restore or choose a selection.
		/// </summary>
		public void UpdateLibraryList()
		{
			List<LibraryRepositoryViewModel> list = new List<LibraryRepositoryViewModel>();
			BrowserLibrariesConfiguration configuration = _browserLibraryConfigProvider.Provide();
			if (_localVm.NewLibCreated)
			{
				// After a library has been created, the selector switches to the first bucket
				// group before the view check below, so the rest of the method runs against that
				// group.
				BucketSelector.SelectedBucket = BucketSelector.Groups.First();
			}
			if (BucketSelector.IsView("local"))
			{
				if (_browserLibraryConfigProvider != null)
				{
					if (!CollectionUtils.IsNullOrEmptyIList(configuration?.AvailableLibraries))
					{
						foreach (LibraryLocation location in configuration.AvailableLibraries)
						{
							// Regex.Escape turns the phrase into a literal, case-insensitive
							// substring match: "a.b" matches "A.B" but not "axb". An empty phrase
							// keeps every library.
							if (string.IsNullOrEmpty(SearchPhrase) || Regex.IsMatch(location.StorageName, Regex.Escape(SearchPhrase), RegexOptions.IgnoreCase))
							{
								// A missing image file is replaced with the packaged default
								// image. This changes the LibraryLocation object taken from the
								// configuration.
								if (!File.Exists(location.Image))
								{
									location.Image = "pack://application:,,,/EvriTra.SmartBrowser.UI;component/Resources/localDefault.png";
								}
								LibraryRepositoryViewModel repositoryVm = new LibraryRepositoryViewModel(location, _familiesXmlLibraryRepositoryFactory.Construct(location));
								list.Add(repositoryVm);
							}
						}
					}
				}
			}
			else
			{
				List<LibraryLocation> list2 = new List<LibraryLocation>();
				if (BucketSelector.IsView("favorites"))
				{
					list2 = FavoriteBucketFilter.GetResults();
				}
				else
				{
					BucketFilter.Search(SearchPhrase);
					list2 = BucketFilter.results;
				}
				foreach (LibraryLocation availableLib in list2)
				{
					// When the configuration holds an Xml-stored library with the same ID, that
					// local copy is used instead of the remote entry. For example, a bucket result
					// with ID 7 becomes the configured Xml library 7 if one exists. Here the
					// configuration is dereferenced without a null check.
					LibraryLocation localLib = configuration.AvailableLibraries.Where((LibraryLocation w) => w.StorageType == LibraryStorageType.Xml && availableLib.ID == w.ID).FirstOrDefault();
					LibraryRepositoryViewModel repositoryVm = new LibraryRepositoryViewModel(localLib ?? availableLib, _familiesXmlLibraryRepositoryFactory.Construct(localLib ?? availableLib));
					list.Add(repositoryVm);
				}
			}
			SetAvailableLibrariesExistence();
			// The collection is replaced as a whole, so the current selection may point to an
			// instance that is no longer in it.
			FamilyRepositories = new ObservableCollection<LibraryRepositoryViewModel>(list);
			// && binds tighter than ||, so this reads as (family view with no selection) or (a new
			// library was just created).
			if (IsFamilyView && SelectedFamilyRepository == null || _localVm.NewLibCreated)
			{
				string activeLibraryId;
				if (!_localVm.NewLibCreated)
				{
					// Normally the ID remembered by ViewLoaded is preferred and the configured
					// active ID is the fallback. After a library has been created, only the
					// configured active ID is used.
					activeLibraryId = _browserActiveLibraryId ?? configuration?.ActiveLibraryID;
				}
				else
				{
					activeLibraryId = configuration?.ActiveLibraryID;
				}
				string activeLibrary = activeLibraryId;
				if (FamilyRepositories.Any((LibraryRepositoryViewModel x) => x.LibLocation.ID == activeLibrary))
				{
					SelectedFamilyRepository = FamilyRepositories.FirstOrDefault((LibraryRepositoryViewModel x) => x.LibLocation.ID == activeLibrary);
				}
				// If no match was found, the first card becomes the selection, provided there are
				// any cards.
				if (SelectedFamilyRepository == null && FamilyRepositories?.Count() > 0)
				{
					SelectedFamilyRepository = FamilyRepositories.FirstOrDefault();
				}
				if (_localVm.NewLibCreated)
				{
					// On the new-library path, the selected library is opened in the family list
					// and the flag is cleared, so later calls take the normal path.
					OpenedFamilyName = SelectedFamilyRepository?.Name;
					FamiliesListVM.LibraryRepositoryVm = SelectedFamilyRepository;
					_bucketListView.Open();
					_localVm.NewLibCreated = false;
				}
			}
		}

		private void LoginFailure()
		{
			// Runs on logout and sets Loaded back to true, so the view does not stay in the
			// loading state.
			FamilyLoadingFinished();
		}

		private void FamiliesLibraryLoadingStarted()
		{
			Loaded = false;
		}

		private void FamilyLoadingFinished()
		{
			Loaded = true;
		}

		/// <summary>
		/// The families are queued on the task executor. The lambda reads SelectedFamilyRepository
		/// when it runs, not when it is queued. Unlike InvokeModifyFamilies, this does not check
		/// CanModifyFamilies. Exceptions thrown in this method are swallowed.
		/// </summary>
		private void InvokeAddFamiliesToModify(IEnumerable<oFamily> families)
		{
			try
			{
				if (families.Any())
				{
					_taskExecutor.Execute(delegate
					{
						_modifyFamiliesInvoker.InvokeElementAdditionToExistingJob(SelectedFamilyRepository.LibLocation, SelectedFamilyRepository.Lib, families);
					});
				}
			}
			catch
			{
			}
		}

		private void InvokeModifyFamilies(IEnumerable<oFamily> families)
		{
			try
			{
				// Starts a new modification job only if CanModify Family has last allowed it and
				// at least one family was sent.
				if (FamiliesListVM.CanModifyFamilies && families.Any())
				{
					_taskExecutor.Execute(delegate
					{
						_modifyFamiliesInvoker.InvokeNewJob(SelectedFamilyRepository.LibLocation, SelectedFamilyRepository.Lib, families);
					});
				}
			}
			catch
			{
			}
		}

		public void FavoriteButtonVisibilityChecker()
		{
			// The favorite button is shown in every bucket view except "local".
			FavoriteButtonVisibility = (BucketSelector.IsView("local") ? Visibility.Collapsed : Visibility.Visible);
		}

		public void RefreshBucketList(bool reset = true)
		{
			// For an ordinary bucket with reset true, the filter query is reloaded from the
			// selected bucket. Passing false keeps the current query and only rebuilds the list.
			if (!BucketSelector.IsView("local") && !BucketSelector.IsView("favorites") && reset)
			{
				BucketFilter.SetQuery(BucketSelector.SelectedBucket.query);
			}
			UpdateLibraryList();
		}

		private void ResetOpenedFamily()
		{
			// Returns to the bucket list only when the opened name equals the active library's
			// storage name.
			if (OpenedFamilyName == _localVm.ActiveLibraryLocation.StorageName)
			{
				ShowBucketsListView();
			}
		}

		public void ShowBucketsListView()
		{
			// SearchPhrase is set to null first so that clearing it does not start a debounced
			// search. Then the bucket list becomes the main panel and the other two panels are
			// emptied.
			SearchPhrase = null;
			OpenedFamilyName = null;
			IsFamilyView = false;
			MainControlVm = _bucketListView;
			DownControlVm = null;
			LeftPanelVm = null;
		}

		private void ExecuteBackCommand(object obj)
		{
			// BackToMainEvent is published before the local reset.
			_eventAggregator.GetEvent<BackToMainEvent>().Publish();
			ShowBucketsListView();
		}

		private void OnLogin(User user)
		{
			OnPropertyChanged("IsLoggedMode");
			OnPropertyChanged("LoggedinEmail");
		}

		private void OnLogout()
		{
			OnPropertyChanged("IsLoggedMode");
			OnPropertyChanged("LoggedinEmail");
			ViewLoaded();
		}

		private void LoginCommand()
		{
			try
			{
				Window window = null;
				SmartBrowserType browserType = _browserType;
				// Only the two cloud browser types get a LoginView. When the dialog returns true,
				// the view is rebuilt for the logged-in state. Any exception is swallowed.
				if (browserType == SmartBrowserType.BrowserCloudFree || browserType == SmartBrowserType.BrowserCloud)
				{
					window = new LoginView();
				}
				if (window.ShowDialog() == true)
				{
					ViewLoaded();
				}
			}
			catch
			{
			}
		}

		private void ExecuteLogoutCommand(object obj)
		{
			SBApi.Logout();
		}

		private void ExecuteLoginWindowCommand(object obj)
		{
			LoginCommand();
		}

		private void InitAnalysis(GraphicalAnalysisViewModel graphicalAnalysisVm)
		{
			GraphicalAnalysisVm = graphicalAnalysisVm;
		}

		private void ExecuteShowTestAnalysis(object obj)
		{
			// The analysis view model is built before the emptiness check. An empty filtered list
			// shows a message and opens no window. FilteredFamilies is enumerated more than once.
			GraphicalAnalysisViewModel analysisVm = new GraphicalAnalysisViewModel(FamiliesListVM.FilteredFamilies);
			if (FamiliesListVM.FilteredFamilies.Count() == 0)
			{
				MessageBox.Show(SmartBrowserMui.GetString("messagePleaseWaitTillFamilyListLoads", "No elements in view to analyze"));
				return;
			}
			InitAnalysis(analysisVm);
			new GraphicalAnalysisView(GraphicalAnalysisVm).ShowDialog();
		}

		private void ExecuteShowOptionsCommand(object obj)
		{
			try
			{
				// The current selection is saved as the active library in the configuration before
				// the options window opens.
				if (_selectedFamilyRepository != null)
				{
					_browserLibraryConfigProvider?.SetActive(_selectedFamilyRepository?.LibLocation);
				}
				_taskExecutor.Execute(delegate
				{
					Window window = null;
					SmartBrowserType browserType = _browserType;
					// The options window opens on the task executor for every type except
					// BrowserViewer. When it returns true, MainVisibilityChangedEvent (handled by
					// ViewLoaded) and RefreshFamiliesListEvent are published.
					if (browserType != SmartBrowserType.BrowserViewer)
					{
						window = new BrowserOptionsMainViewNew(_localVm);
						Ga4TrackerHelper.AttachGATrakcingToWindow(window, false);
					}
					if (window.ShowDialog() == true)
					{
						_eventAggregator.GetEvent<MainVisibilityChangedEvent>().Publish();
						_eventAggregator.GetEvent<RefreshFamiliesListEvent>().Publish();
					}
				});
			}
			catch
			{
			}
		}

		public void ExecuteSearchCommand(object parameter)
		{
			new FamilySearchMainView(FamilySearchVM).ShowDialog();
		}

		/// <summary>
		/// Builds three search models that share one Contains filter and the current phrase: family
		/// name, type names, and parameter names. The parameter-name model carries an inner search
		/// on parameter values. The models are then run through FamilySearchVM. Only the exception
		/// message is logged.
		/// </summary>
		public void ShortSearch()
		{
			try
			{
				List<SearchModel> searchModels = new List<SearchModel>();
				FamilySearchViewModel familySearchVm = FamilySearchVM;
				// One type-name getter serves both the family-level and the type-level factories
				// of the second search model.
				ValueGetter<oType> familyTypeNameGetter = new ValueGetter<oType>((oType t) => t.Name);
				// Each factory receives an object, and its ToString() is used as the parameter
				// name whose values are read.
				FamilyValuesGetterFactory parameterValueGetterFactory = new FamilyValuesGetterFactory
				{
					Name = SmartBrowserMui.GetString("comboBoxItemSearchParameterValue", "Parameter Value"),
					FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>((object o) => new FamilyTypeParameterValueGetter(new TypeParameterValueGetter(o.ToString()), o.ToString())),
					TypeValueGetterFactory = new QuickFactory<IManyFactory<object, oType>, object>((object o) => new TypeParameterValueGetter(o.ToString())),
					Type = FamilyValuesGetterFactory.ValueGetterType.Type_ParameterValue
				};
				SearchFilterFactory containsFilterFactory = new SearchFilterFactory
				{
					Name = SmartBrowserMui.GetString("comboBoxItemSearchContains", "Contains"),
					Factory = new QuickFactory<ISearchFilter<object>, object>((object o) => new ContainsSearchFilter()),
					Type = SearchFilterFactory.FilterType.Contains
				};
				searchModels.Add(new SearchModel
				{
					SearchFilterFactory = containsFilterFactory,
					FamilyValueGetterFactory = new FamilyValuesGetterFactory
					{
						Name = SmartBrowserMui.GetString("comboBoxItemSearchFamilyName", "Family Name"),
						FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>((object o) => new ValueGetter<oFamily>((oFamily f) => f.FamilyName))
					},
					SearchCriteria = SearchPhrase
				});
				searchModels.Add(new SearchModel
				{
					SearchFilterFactory = containsFilterFactory,
					FamilyValueGetterFactory = new FamilyValuesGetterFactory
					{
						Name = SmartBrowserMui.GetString("comboBoxItemSearchFamilyType", "Family Type"),
						FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>((object o) => new FamilyTypeValuesGetter(familyTypeNameGetter)),
						TypeValueGetterFactory = new QuickFactory<IManyFactory<object, oType>, object>((object o) => familyTypeNameGetter)
					},
					SearchCriteria = SearchPhrase
				});
				searchModels.Add(new SearchModel
				{
					SearchFilterFactory = containsFilterFactory,
					FamilyValueGetterFactory = new FamilyValuesGetterFactory
					{
						Name = SmartBrowserMui.GetString("comboBoxItemSearchParameterName", "Parameter Name"),
						FamilyValueGetterFactory = new QuickFactory<IManyFactory<object, oFamily>, object>((object o) => new FamilyTypeParameterValuesGetter((ParameterData p) => p.ParameterName)),
						InnerSearch = new SearchModel
						{
							SearchCriteria = SearchPhrase,
							FamilyValueGetterFactory = parameterValueGetterFactory,
							SearchFilterFactory = containsFilterFactory
						}
					},
					SearchCriteria = SearchPhrase
				});
				familySearchVm.ExecuteSearchCommand(searchModels);
			}
			catch (Exception ex)
			{
				LoggingUtilities.WriteToLogFile(ex.Message);
			}
		}

		public async Task ExecuteSortMarkLibraryCommand(object parameter)
		{
			try
			{
				if (_libraryElementsNumberer != null)
				{
					// Renumbering is skipped when no numberer was supplied, and any exception is
					// swallowed.
					await _libraryElementsNumberer.RenumberLibraryElements(SelectedFamilyRepository.Repository, SelectedFamilyRepository.Lib);
				}
			}
			catch
			{
			}
			// This sits after the try block, so the analytics event is sent whether or not
			// renumbering finished.
			Ga4Helper.SendSuccessEventToGa("SmartBrowserSortMarkLibraryCmd");
		}

		/// <summary>
		/// Handles ReloadCurrentLibraryChangedEvent, which ViewLoaded publishes while the family
		/// list is open. Any exception is swallowed.
		/// </summary>
		private void ReloadCurrentLibRepository()
		{
			try
			{
				if (SelectedFamilyRepository != null)
				{
					// Load(true) reloads the repository contents; setting the selection again
					// then publishes the change even when the reference is the same.
					SelectedFamilyRepository.Load(true);
				}
				SetSelectedFamilyRepository(_selectedFamilyRepository);
			}
			catch
			{
			}
		}

		public void SmartBrowserMainView_MouseEnter(object sender, MouseEventArgs e)
		{
			// Entering the window with the mouse starts the check for modified library files.
			_eventAggregator.GetEvent<RefreshFamiliesListEvent>().Publish();
		}

		/// <summary>
		/// Only repositories whose files changed are reloaded. For example, with three cards where
		/// only the second changed, that card reloads, then the selected one reloads and is
		/// republished, and MainVisibilityChangedEvent runs ViewLoaded. A null collection leaves
		/// the method at once.
		/// </summary>
		private void RefreshFamiliesList()
		{
			try
			{
				if (_familyRepositories == null)
				{
					return;
				}
				bool anyModified = false;
				foreach (LibraryRepositoryViewModel repositoryVm in _familyRepositories)
				{
					if (repositoryVm.WasFileModified())
					{
						anyModified = true;
						repositoryVm.Load(true);
					}
				}
				if (anyModified)
				{
					ReloadCurrentLibRepository();
					SetSelectedFamilyRepository(_selectedFamilyRepository);
					_eventAggregator.GetEvent<MainVisibilityChangedEvent>().Publish();
				}
			}
			catch (Exception ex)
			{
				LoggingUtilities.WriteToLogFile(ex);
			}
		}

		private void ExecuteDownloadCloudLibrary(object obj)
		{
			// The controller is built from the favorites bucket ID before the cloud check, but it
			// downloads only when the selected favorite is a cloud item. Otherwise a warning
			// dialog is shown. The analytics event is sent in both cases.
			_downloadLibrary = new DownloadController.DownloadLibrary(_bucketListView.FavoritesVm.BucketId);
			if (FavoritesVM.SelectedItemTypeCloud)
			{
				_downloadLibrary.ExecuteDownload();
			}
			else
			{
				MessageDialogService.ShowOkDialog(EvriTra.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("messageOnlyCloudLibraryCanBeDownloaded", ""), MessageDialogResult.Warning);
			}
			Ga4Helper.SendSuccessEventToGa("SmartBrowserDownloadCloudLibraryCmd");
		}

		public string GetProductName(SmartBrowserType smartBrowserType)
		{
			// Only BrowserCloud gets the cloud product name; BrowserCloudFree and the other types
			// get the base name.
			if (smartBrowserType != SmartBrowserType.BrowserCloud)
			{
				return "Smart Browser";
			}
			return "Smart Browser + Cloud";
		}

		private void ClearSearch()
		{
			// An empty string, unlike null, starts a debounced search or list refresh with no
			// filter. The advanced search then returns to the first value getter and the first
			// filter, or to null if either list is empty.
			SearchPhrase = string.Empty;
			FamilySearchVM.FamilySearch.FamilyValueGetterFactory = FamilySearchVM.FamilyValueGetterModels.FirstOrDefault();
			FamilySearchVM.FamilySearch.SearchFilterFactory = FamilySearchVM.SearchFilters.FirstOrDefault();
			FamilySearchVM.FamilySearch.SearchCriteria = "";
		}
	}
}

/*
 * Builds the full SmartBrowser main view model in one Provide call. It first creates one document
 * container, one dialog service and one progress service. These shared objects are then handed to
 * each child view model and service, and everything is passed to the SmartBrowserMainViewModel
 * constructor. Construction order follows the dependencies: the selected-family view model feeds
 * the family list, and the family list feeds the options view model, the tags list and the
 * families tree. Analytics tracking is started just before the finished view model is returned.
 */
using EvriTra.Common.Excecutors.Implementations;
using EvriTra.Common.Excecutors.Interfaces;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.CommonControls.UI;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.DialogService.RevitTaskDialog;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.CommonControls.UI.ReportService;
using EvriTra.CommonControls.UI.ViewLayoutManagement.ViewLayoutManager;
using EvriTra.ElementExtentions;
using EvriTra.Repository.Repositories.Implementations;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering;
using EvriTra.SmartBrowser.BusinessLogic.FamilyLoadManagers;
using EvriTra.SmartBrowser.BusinessLogic.ModifyFamiliesInvokers;
using EvriTra.SmartBrowser.BusinessLogic.SmartBrowserViewModelsProviders;
using EvriTra.SmartBrowser.DAL;
using EvriTra.SmartBrowser.DAL.BrowserSettingsRepository;
using EvriTra.SmartBrowser.DAL.BucketGroupSelector;
using EvriTra.SmartBrowser.DAL.FamilyManagers;
using EvriTra.SmartBrowser.DAL.LibraryReaders;
using EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using EvriTra.SmartBrowser.DAL.RfaReaders;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryStatusProviders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.BusinessLogic.XmlInformationProviders;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Repositories;
using EvriTra.SmartBrowser.Models.Interfaces;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using EvriTra.SmartBrowser.Wpf.Styles;
using Prism.Events;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.DataAnalytics.GoogleAnalytics;
using Ac.Products;

namespace EvriTra.SmartBrowser.BusinessLogic.SmartBrowserViewProviders
{
	/// <summary>
	/// Nothing built in Provide is stored on the provider, so each call produces a separate object
	/// graph with its own document container and dialog service.
	/// </summary>
	public class SmartBrowserMainViewModelProvider : IProvider<SmartBrowserMainViewModel>
	{
		/// <summary>
		/// Supplies the Revit UI application through UiApp and is passed on to most view models;
		/// InitializeGA also reads the login user id and version number through it.
		/// </summary>
		private IExecutor<System.Action> _taskExecutor;

		/// <summary>
		/// Passed to most children and repositories; the options view model is built with
		/// Core.SmartBrowserVersion instead of this value.
		/// </summary>
		private SmartBrowserType _browserType;

		private IEventAggregator _eventAggregator;

		public SmartBrowserMainViewModelProvider(SmartBrowserType browserType, IExecutor<System.Action> taskExecutor, IEventAggregator eventaggregator)
		{
			// Runs in the constructor, so it has already happened before any Provide call creates
			// view models.
			SmartBrowserWpfStylesHack.Load();
			_browserType = browserType;
			_taskExecutor = taskExecutor;
			_eventAggregator = eventaggregator;
		}

		public SmartBrowserMainViewModel Provide()
		{
			// This single container is shared by every view model and service below, so they all
			// work against the same documents.
			DocumentContainer documentContainer = new DocumentContainer(_taskExecutor.UiApp, false, true);
			// The dialog service gets the DialogWindowsManager handler for dialog boxes being
			// shown, and this one instance is then shared by all consumers.
			Dialog dialogService = new Dialog().SetDialogBoxShowingHandler(DialogWindowsManager.SetHandleDialogBoxShowing);
			ProgressDialogService reportService = new ProgressDialogService();
			// The chained setters return the client, so apiClient is the configured object; the
			// same client goes to both the options view model and the main view model.
			var apiClient = ApiClient.GetInstance().SetEventAggregator(_eventAggregator).SetLogger(Logger.GetInstance());
			// These four configuration repositories (library locations, local, company and cloud)
			// are combined further down by SmartBrowserLibraresConfigurationProvider.
			IRepository<BrowserLibraryLocation> libraryLocationRepo = new BrowserLibraryLocationRepositoryFactory(_browserType).Construct();
			IRepository<BrowserLibrariesConfiguration> localConfigRepo = new LibrariesConfigFactory().Construct();
			IRepository<BrowserLibrariesConfiguration> companyConfigRepo = new CompanyLibrariesConfigFactory().Construct();
			IRepository<BrowserLibrariesConfiguration> cloudConfigRepo = new CloudLibrariesConfigFactory().Construct();
			var libraryManager = new LibraryManager(documentContainer, dialogService);
			XmlLibrarySynchronizationStatusProvider xmlLibrarySynchronizationStatusProvider = new XmlLibrarySynchronizationStatusProvider(new XmlFamilyDatePathAndExternalPathReader());
			FamiliesXmlLibraryRepositoryFactory familiesXmlLibraryRepositoryFactory = new FamiliesXmlLibraryRepositoryFactory();
			
			IReportService reportDialogService = new ReportService();
			XmlInformationProvider xmlInformationProvider = new XmlInformationProvider();
			ActionDropHandler droppedHandler = new ActionDropHandler();
			BucketSelector bucketSelector = new BucketSelector(_browserType, _eventAggregator);
			var familyModelManager = new FamilyModelManager(documentContainer, dialogService);
			// Must be built before the family list, which takes it as a constructor argument.
			SelectedFamilyViewModel selectedFamilyViewModel = new SelectedFamilyViewModel(_browserType, documentContainer, _eventAggregator, _taskExecutor, dialogService, reportService, familyModelManager);
			// The family list must exist before the options view model, the tags list and the
			// families tree, because each of them takes it as an argument.
			FamilyListViewModel familyListViewModel = new FamilyListViewModel(_browserType, documentContainer, _eventAggregator, _taskExecutor, dialogService, reportService, libraryManager, new ViewLayoutManager(), droppedHandler, selectedFamilyViewModel);
			LoginViewModel loginViewModel = new LoginViewModel(_eventAggregator);
			FavoritesViewModel favoritesViewModel = new FavoritesViewModel(_eventAggregator, bucketSelector, dialogService);
			// Gets its own configuration repositories, location provider, status provider,
			// XmlInformationProvider and LibraryReader instead of the instances built above. It
			// shares the document container, the dialog and progress services, the XML repository
			// factory, the library manager, the family list, the aggregator, the API client and
			// the executor.
			OptionsMainViewModel configurationViewModel = new OptionsMainViewModel(Core.SmartBrowserVersion, new LibrariesConfigFactory().Construct(), new BrowserLibraryLocationRepositoryFactory(Core.SmartBrowserVersion).Construct(), dialogService, new LibraryLocationFromLibraryXMLProvider(dialogService, new XmlRootAndExternalFoldersReader()), new XmlLibrarySynchronizationStatusProvider(new XmlFamilyDatePathAndExternalPathReader()), new XmlInformationProvider(), new LibraryReader(documentContainer, xmlInformationProvider, new RfaFamilyReader(documentContainer, dialogService, reportService, familiesXmlLibraryRepositoryFactory, libraryManager, null), new RfaFamilySynchronizer(documentContainer, dialogService, reportService, familiesXmlLibraryRepositoryFactory, libraryManager, null), new RfaCloudConnector(documentContainer, dialogService, reportService, familiesXmlLibraryRepositoryFactory), dialogService), familyListViewModel, _eventAggregator, apiClient, _taskExecutor);
			// Reads the company configuration through a newly constructed repository, not through
			// companyConfigRepo.
			CompanyLibraryRepositoryViewModel companyLibrariesViewModel = new CompanyLibraryRepositoryViewModel(new CompanyLibrariesConfigFactory().Construct(), new LibraryLocationFromLibraryXMLProvider(dialogService, new XmlRootAndExternalFoldersReader()), xmlInformationProvider, dialogService);
			// Merges the location, local, company and cloud configuration repositories for the
			// current browser type.
			SmartBrowserLibraresConfigurationProvider smartBrowserLibraresConfigurationProvider = new SmartBrowserLibraresConfigurationProvider(_browserType, libraryLocationRepo, localConfigRepo, companyConfigRepo, cloudConfigRepo);
			LibraryReader libraryReader = new LibraryReader(documentContainer, xmlInformationProvider, new RfaFamilyReader(documentContainer, dialogService, reportService, familiesXmlLibraryRepositoryFactory, libraryManager, null), new RfaFamilySynchronizer(documentContainer, dialogService, reportService, familiesXmlLibraryRepositoryFactory, libraryManager, null), new RfaCloudConnector(documentContainer, dialogService, reportService, familiesXmlLibraryRepositoryFactory), dialogService);
			FilterFactoryDisplayModelRepository repository = new FilterFactoryDisplayModelRepository(documentContainer);
			// The tree organizer uses the filter display-model repository bound to the shared
			// document container.
			BrowserTreeOrganizerViewModel browserTreeOrganizerViewModel = new BrowserTreeOrganizerViewModel(_browserType, documentContainer, _eventAggregator, _taskExecutor, dialogService, reportService, repository);
			TagsListViewModel tagsListViewModel = new TagsListViewModel(_eventAggregator, libraryManager, familyListViewModel);
			// Built last among the tree parts because it needs the organizer, the family list and
			// the tags list.
			FamiliesTreeViewModel familiesTreeViewModel = new FamiliesTreeViewModel(_browserType, documentContainer, _eventAggregator, _taskExecutor, dialogService, reportService, browserTreeOrganizerViewModel, new FilterTreeSearcherFactory<oFamily>(), familyListViewModel, libraryManager, tagsListViewModel);
			// The search view model gets two model repositories (value getters and search filters)
			// and two searcher factories, one for families and one for family types.
			IGetRepositoryWithMaybe<FamilyValuesGetterFactory> repository2 = new FamilyValueGetterModelRepository();
			IGetRepositoryWithMaybe<SearchFilterFactory> repository3 = new SearchModelRepository();
			FamilyModelSearcherFactory searcherFactory = new FamilyModelSearcherFactory();
			FamilyTypeModelSearcherFactory searcherFactory2 = new FamilyTypeModelSearcherFactory();
			SearchSettings settings = new SearchSettings();
			FamilySearchViewModel familySearchViewModel = new FamilySearchViewModel(_browserType, documentContainer, _eventAggregator, _taskExecutor, dialogService, reportService, repository2, repository3, searcherFactory, searcherFactory2, settings);
			ModifyFamiliesInvoker modifyFamiliesInvoker = new ModifyFamiliesInvoker(_browserType, documentContainer, _eventAggregator, _taskExecutor, dialogService, reportService, xmlInformationProvider, familiesXmlLibraryRepositoryFactory);
			SortMarkFamiliesNumberer renumberer = new SortMarkFamiliesNumberer(documentContainer, _eventAggregator, _taskExecutor, dialogService, reportService);
			// Called before the return, and it swallows its own exceptions, so an analytics
			// failure never prevents the view model from being returned.
			InitializeGA();
			// The ViewLayoutManager created here is a separate instance from the one given to the
			// family list.
			return new SmartBrowserMainViewModel(_browserType, _eventAggregator, _taskExecutor, documentContainer, dialogService, reportService, configurationViewModel, companyLibrariesViewModel, smartBrowserLibraresConfigurationProvider, familiesXmlLibraryRepositoryFactory, xmlLibrarySynchronizationStatusProvider, familiesTreeViewModel, familyListViewModel, selectedFamilyViewModel, familySearchViewModel, modifyFamiliesInvoker, renumberer, loginViewModel, favoritesViewModel, bucketSelector, apiClient, new ViewLayoutManager());
		}

		/// <summary>
		/// Collects the login user id, the host version number, the installed package name and the
		/// package minor version, then passes them to Ga4Helper together with the two identifier
		/// strings. Any exception thrown while collecting or initializing is caught and discarded.
		/// </summary>
		private void InitializeGA()
		{
			try
			{
				string loginUserId = _taskExecutor.UiApp.Application.LoginUserId;
				string measurementId = "G-XXXXXXXXXX";
				string apiSecret = "YOUR_GA4_API_SECRET";
				string appVersion = _taskExecutor.UiApp.Application.VersionNumber;
				string name = CurrentPackage.InstalledPackage.Name;
				// Only the minor part of the package version is reported as the build.
				string appBuild = CurrentPackage.Package.VersionMinor.ToString();
				Ga4Helper.InitializeGA4Tracking(loginUserId, measurementId, apiSecret, appVersion, name, appBuild);
			}
			catch
			{
			}
		}
	}
}

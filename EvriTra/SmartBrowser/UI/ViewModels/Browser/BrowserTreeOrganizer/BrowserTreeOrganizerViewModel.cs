/*
 * Lets the user choose and order the tree filters applied to families, and saves that choice.
 * Predefined entries are fetched once and cached, parameter-based entries come per library
 * repository through ChangeRepository, and LoadTreeFilters checks and orders both from the saved
 * configuration before building the visible list. The visible collection is rebuilt on search,
 * when parameter display is toggled and whenever an item property changes, and every rebuild moves
 * checked entries ahead of unchecked ones. Up and Down reorder that list; OK saves the checked
 * entries in order and closes the view with true, while Cancel closes it with false.
 * FilterFactories hands consumers an empty root factory followed by the checked factories.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EvriTra.CollectionExtensions;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.Common.Excecutors.Interfaces;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.ElementExtentions;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.SmartBrowser.DAL.FamiliesTreeRepositories;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Factories;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer.TreeFiltetersByParametersRepositories;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using EvriTra.Utilities;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer
{
    public class BrowserTreeOrganizerViewModel : ViewModelBase
    {
        #region Private Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly IExecutor<Action> _taskExecutor;
        private readonly DocumentContainer _docH;
        private readonly IMessageDialogService _messageDialogService;
        private readonly IProgressReportService _progressDialogService;
        /// <summary>
        /// Replaced by a new EmptyFilterFactory on each LoadTreeFilters call, and always placed
        /// first in FilterFactories.
        /// </summary>
        private IFilterFactory<oFamily> _rootFilterFactory;
        private readonly IRepository<TreeFiltersConfiguration> _treeFiltersRepository;
        private readonly IRepositoryWithMaybe<FilterFactoryDisplayModel> _predefinedTreeFiltersFactory;
        private bool _showElementParameters;
        /// <summary>
        /// Predefined entries, fetched lazily when this is null or empty and then reused, so the
        /// same objects keep their Use flags across later loads.
        /// </summary>
        private List<FilterFactoryDisplayModel> _treeFilterFactoriesCached;
        /// <summary>
        /// Parameter-based entries for the current library repository; null until ChangeRepository
        /// runs, and FillTreeFilters builds nothing while it is null.
        /// </summary>
        private List<FilterFactoryDisplayModel> _treeFiltersByParametersFactories;
        private readonly IValueProvider<LibraryRepositoryViewModel, List<FilterFactoryDisplayModel>> _treeFiltersByParametersFactoriesProvider;

        #endregion

        #region Public Properties

        public bool ShowElementParameters
        {
            get => _showElementParameters;
            // Rebuilds the visible list from the cache plus, when true, the parameter-based
            // entries.
            set
            {
                SetProperty(ref _showElementParameters, value);

                FillTreeFilters();
            }
        }

        /// <summary>
        /// Predefined entries first, then parameter-based entries only while parameter display is
        /// on; a new list is built on every read.
        /// </summary>
        private List<FilterFactoryDisplayModel> _treeFiltersCombined
        {
            get
            {
                var result = new List<FilterFactoryDisplayModel>();

                result.AddRange(_treeFilterFactoriesCached);

                if (_showElementParameters)
                {
                    result.AddRange(_treeFiltersByParametersFactories);
                }

                return result;
            }
        }

        /// <summary>
        /// The checked entries of the visible list in display order, then the checked entries hidden
        /// by the search.
        /// </summary>
        private List<FilterFactoryDisplayModel> _checkedTreeFilters =>
            TreeFilterFactories.Concat(_treeFiltersCombined.Where(x => !TreeFilterFactories.Contains(x))).Where(x => x.Use).ToList();

        private ObservableCollectionWithItemChangeEvent<FilterFactoryDisplayModel> _treeFilterFactories;
        public ObservableCollectionWithItemChangeEvent<FilterFactoryDisplayModel> TreeFilterFactories
        {
            get => _treeFilterFactories;
            // Each assigned collection gets its own ItemPropertyChanged handler, so toggling Use
            // on an entry in any rebuilt list triggers a reorder.
            set
            {
                SetProperty(ref _treeFilterFactories, value);
                if (_treeFilterFactories is not null)
                {
                    _treeFilterFactories.ItemPropertyChanged += TreeFilterFactoriesOnItemPropertyChanged;
                }
            }
        }

        private FilterFactoryDisplayModel _selectedTreeFilterFactory;
        public FilterFactoryDisplayModel? SelectedTreeFilterFactory
        {
            get => _selectedTreeFilterFactory;
            set => SetProperty(ref _selectedTreeFilterFactory, value);
        }

        #endregion

        #region ICommands Properties

        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        public RelayCommandWithRS UpCommand { get; private set; }
        public RelayCommandWithRS DownCommand { get; private set; }

        /// <summary>
        /// The root factory is always first and is followed by the checked entries in displayed
        /// order, then by the checked entries hidden by the search. Any exception still yields the
        /// root alone.
        /// </summary>
        public List<IFilterFactory<oFamily>> FilterFactories
        {
            get
            {
                var result = new List<IFilterFactory<oFamily>> {_rootFilterFactory};
                try
                {
                    if (TreeFilterFactories is not null && TreeFilterFactories.Count > 0)
                    {
                        // With no entry checked, the result is just the root factory.
                        if (_treeFiltersCombined.Any(x => x.Use))
                        {
                            result.AddRange(_checkedTreeFilters.Select(x => x.Factory).ToList());
                        }
                    }
                }
                catch
                {
                }
                return result;
            }
        }

        #endregion

        private SmartBrowserType _browserType = SmartBrowserType.Browser;

        public BrowserTreeOrganizerViewModel(SmartBrowserType browserType,
            DocumentContainer docH,
            IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor,
            IMessageDialogService messageDialogService,
            IProgressReportService progressDialogService,
            IRepositoryWithMaybe<FilterFactoryDisplayModel> treeFiltersRepository)
        {
            // The saved configuration repository is built here, while the injected repository
            // supplies the predefined entries.
            _treeFiltersRepository = new TreeFilteringRepositoryFactory().Construct();
            // Builds parameter-based entries from the document container, one list per library
            // repository passed to Provide.
            _treeFiltersByParametersFactoriesProvider = new TreeFiltersByParametersRepository(docH);
            _browserType = browserType;
            _docH = docH;
            _eventAggregator = eventAggregator;
            _taskExecutor = taskExecutor;
            _messageDialogService = messageDialogService;
            _progressDialogService = progressDialogService;
            _predefinedTreeFiltersFactory = treeFiltersRepository;

            InitializeCommands();

            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
        }

        /// <summary>
        /// Must run before the list can be shown, because LoadTreeFilters and FillTreeFilters read
        /// the parameter-based entries it sets.
        /// </summary>
        public void ChangeRepository(LibraryRepositoryViewModel libraryRepository)
        {
            _treeFiltersByParametersFactories = _treeFiltersByParametersFactoriesProvider.Provide(libraryRepository);

            LoadTreeFilters();
        }

        public void LoadTreeFilters()
        {

            _rootFilterFactory = new EmptyFilterFactory();
            // Saved configuration: an ordered list of GUID and source pairs written by the OK
            // command.
            var persisted = _treeFiltersRepository.Load();

            if (_treeFilterFactoriesCached.IsNullOrEmptyIList())
            {
                _treeFilterFactoriesCached = _predefinedTreeFiltersFactory.Get();
            }

            // Only sets Use to true for entries whose GUID was saved; entries already checked in
            // memory keep their flag.
            foreach (var factory in _treeFilterFactoriesCached.Where(w => persisted.TreeFilters.Any(p => p.GUID == w.GUID)))
            {
                factory.Use = true;
            }

            foreach (var factory in _treeFiltersByParametersFactories.Where(w => persisted.TreeFilters.Any(p => p.GUID == w.GUID)))
            {
                factory.Use = true;
            }

            // With nothing saved, both lists keep their current order.
            if (!persisted.TreeFilters.IsNullOrEmptyIList())
            {
                _treeFilterFactoriesCached = SortListByPersisted(_treeFilterFactoriesCached, persisted.TreeFilters);
                _treeFiltersByParametersFactories = SortListByPersisted(_treeFiltersByParametersFactories, persisted.TreeFilters);
            }

            // Sets the field rather than the property, so no change notification is raised and
            // FillTreeFilters below builds the list only once.
            if (_treeFiltersByParametersFactories.Any(x => persisted.TreeFilters.Any(p => p.GUID == x.GUID)))
            {
                _showElementParameters = true;
            }

            FillTreeFilters();
        }

        /// <summary>
        /// Saved GUIDs come first in saved order, then the remaining entries in their existing
        /// order. For example saved [G3, G1] and entries [G1, G2, G3] give [G3, G1, G2]; saved
        /// GUIDs with no matching entry are skipped. When either list is empty, nothing matches or
        /// an exception occurs, the input list itself is returned.
        /// </summary>
        private List<FilterFactoryDisplayModel> SortListByPersisted(List<FilterFactoryDisplayModel> treeFilterFactories, List<TreeFilter> persistedTreeFilters)
        {
            try
            {
                if (!persistedTreeFilters.IsNullOrEmptyIList() &&
                    !treeFilterFactories.IsNullOrEmptyIList() &&
                    treeFilterFactories.Any(x => persistedTreeFilters.Any(y => y.GUID == x.GUID)))
                {
                    var sortedList = new List<FilterFactoryDisplayModel>();

                    foreach (var persited in persistedTreeFilters)
                    {
                        var f = treeFilterFactories.Find(x => x.GUID == persited.GUID);
                        if (f is not null)
                        {
                            sortedList.Add(f);
                        }
                    }

                    // Appends every entry whose GUID was not placed by the loop, preserving the
                    // input order.
                    sortedList.AddRange(treeFilterFactories.FindAll(x => !sortedList.Any(y => y.GUID == x.GUID)));
                    return sortedList;
                }
            }
            catch
            {

            }
            return treeFilterFactories;
        }

        /// <summary>
        /// Any property change on any item, not only Use, triggers the reorder.
        /// </summary>
        private void TreeFilterFactoriesOnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OrderTreeBySelected();
        }

        /// <summary>
        /// A stable partition, checked entries first, each group in its current order: [A, B✓, C,
        /// D✓] becomes [B✓, D✓, A, C]. With nothing checked the list is left as it is, and
        /// exceptions are swallowed.
        /// </summary>
        private void OrderTreeBySelected()
        {
            try
            {
                if (TreeFilterFactories.Any(f => f.Use))
                {
                    var selected = new List<FilterFactoryDisplayModel>();
                    var notSelected = new List<FilterFactoryDisplayModel>();

                    foreach (var filter in TreeFilterFactories)
                    {
                        if (filter.Use)
                        {
                            selected.Add(filter);
                        }
                        else
                        {
                            notSelected.Add(filter);
                        }
                    }

                    selected.AddRange(notSelected);

                    // Assigning null and then a new collection goes through the setter twice, so
                    // the new collection gets its item handler.
                    TreeFilterFactories = null;
                    TreeFilterFactories = new ObservableCollectionWithItemChangeEvent<FilterFactoryDisplayModel>(selected);
                }
            }
            catch
            {
            }
        }

        private string _searchCriteria;
        public string SearchCriteria
        {
            get => _searchCriteria;
            set
            {
                SetProperty(ref _searchCriteria, value);
                SearchFilters();
            }
        }
        /// <summary>
        /// A null or whitespace criterion shows every combined entry; otherwise names are matched
        /// as a case-insensitive substring, so "wall" matches both "Wall Type" and "Curtain Wall".
        /// Checked entries are then moved to the top.
        /// </summary>
        private void SearchFilters()
        {
            TreeFilterFactories = null;
            if (!string.IsNullOrWhiteSpace(SearchCriteria))
            {
                TreeFilterFactories = new ObservableCollectionWithItemChangeEvent<FilterFactoryDisplayModel>(_treeFiltersCombined.FindAll(f => f.Name.IndexOf(SearchCriteria, StringComparison.OrdinalIgnoreCase) >= 0));
            }
            else
            {
                TreeFilterFactories = new ObservableCollectionWithItemChangeEvent<FilterFactoryDisplayModel>(_treeFiltersCombined);
            }

            OrderTreeBySelected();
        }

        private void InitializeCommands()
        {
            OkCommand = new RelayCommand(ExecuteOkCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
            UpCommand = new RelayCommandWithRS(ExecuteUpCommand, IsUpEnabled);
            DownCommand = new RelayCommandWithRS(ExecuteDownCommand, IsDownEnabled);
        }

        /// <summary>
        /// Enabled only when an entry is selected and is not first. An entry absent from the
        /// visible list has index -1 and is disabled here; any exception is logged and returns
        /// false.
        /// </summary>
        private bool IsUpEnabled(object obj)
        {
            try
            {
                return IsTreeFilterFactorySelected() && TreeFilterFactories.IndexOf(SelectedTreeFilterFactory) > 0;
            }
            catch (Exception ex)
            {
                ex.WriteToLogFile();

            }
            return false;
        }

        private bool IsDownEnabled(object obj)
        {
            try
            {
                // With 4 visible entries, index 3 is last and disables Down. A selected entry
                // missing from a non-empty list has index -1 and still enables it.
                return IsTreeFilterFactorySelected() && TreeFilterFactories.IndexOf(SelectedTreeFilterFactory) < TreeFilterFactories.Count - 1;
            }
            catch (Exception ex)
            {
                ex.WriteToLogFile();
            }
            return false;
        }

        private bool IsTreeFilterFactorySelected()
        {
            return SelectedTreeFilterFactory is not null;
        }

        public override void ViewLoaded()
        {
        }

        private void ExecuteUpCommand(object obj)
        {
            // The selected entry is captured first and reassigned after the move, so
            // SelectedTreeFilterFactory refers to the moved entry afterwards.
            var selected = SelectedTreeFilterFactory;
            TreeFilterFactories.MoveUp(SelectedTreeFilterFactory);
            SelectedTreeFilterFactory = selected;
        }

        private void ExecuteDownCommand(object obj)
        {
            // Same capture and reassignment as the Up command, moving the entry one place later.
            var selected = SelectedTreeFilterFactory;
            TreeFilterFactories.MoveDown(SelectedTreeFilterFactory);
            SelectedTreeFilterFactory = selected;
        }

        /// <summary>
        /// Checked entries of the visible list are saved in display order, followed by checked
        /// entries hidden by the search. That order is what SortListByPersisted restores on the
        /// next load.
        /// </summary>
        private void ExecuteOkCommand(object obj)
        {
            var treeFilters = new TreeFiltersConfiguration();

            foreach (var filter in _checkedTreeFilters)
            {
                // Only GUID and source are stored; display names and factories are rebuilt from
                // the repositories on the next load.
                treeFilters.TreeFilters.Add(new TreeFilter(filter.GUID, filter.Source));
            }

            _treeFiltersRepository.Save(treeFilters);

            // Closes with true only after the configuration has been saved; Cancel closes with
            // false and saves nothing.
            CloseView(true);
        }

        private void ExecuteCancelCommand(object obj)
        {
            CloseView(false);
        }

        /// <summary>
        /// Does nothing until the parameter-based factories have been provided, so the visible list
        /// is only built once a repository is set.
        /// </summary>
        private void FillTreeFilters()
        {
            if (_treeFiltersByParametersFactories is not null)
            {
                // Same composition as _treeFiltersCombined: cached entries, then parameter-based
                // entries when display is on.
                var factories = new List<FilterFactoryDisplayModel>();
                factories.AddRange(_treeFilterFactoriesCached);
                if (_showElementParameters)
                {
                    factories.AddRange(_treeFiltersByParametersFactories);
                }

                TreeFilterFactories = null;
                TreeFilterFactories = new ObservableCollectionWithItemChangeEvent<FilterFactoryDisplayModel>(factories);
                // Applies the checked-first order to the freshly built list, since the combined
                // order alone does not group checked entries.
                OrderTreeBySelected();
            }
        }
    }
}

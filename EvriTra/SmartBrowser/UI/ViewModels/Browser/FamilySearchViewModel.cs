/*
 * Gathers search criteria for families and their types and, when a search runs, turns them into
 * searcher commands that are published through the event aggregator. Construction sets up the
 * commands and loads the value-getter and filter factories from repositories. It splits them into
 * top-level and inner lists and seeds the search model with the first entry of each. Changes in
 * inner search models re-evaluate whether Search can run. Search publishes a family searcher and a
 * type searcher as two separate events that share one SearchSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvriTra.Common.Excecutors.Interfaces;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Wrappers;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.CollectionExtensions;
using EvriTra.ElementExtentions;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
	public class FamilySearchViewModel : ViewModelBase
	{
		private IEventAggregator _eventAggregator;
		private readonly IExecutor<Action> _taskExecutor;
		private readonly DocumentContainer _docH;
		private readonly IMessageDialogService _messageDialogService;
		private readonly IProgressReportService _progressDialogService;
		private readonly IGetRepositoryWithMaybe<SearchFilterFactory> _searchFilterRepository;
		private IGetRepositoryWithMaybe<FamilyValuesGetterFactory> _familyValueGetterRepository;

		/// <summary>
		/// Builds the family searcher from a list of models, so several criteria can be searched
		/// together; the type searcher factory below takes only the single current model.
		/// </summary>
		private IFactory<ISearcher<oFamily>, List<SearchModel>> _familySearcherFactory;
		private IFactory<ISearcher<oType>, SearchModel> _typeSearcherFactory;
		public SearchSettings SearchSettings { get; private set; }

		public FamilySearchWrapper FamilySearch { get; private set; }
		public IEnumerable<SearchFilterFactory> SearchFilters { get; private set; }
		public IEnumerable<FamilyValuesGetterFactoryWrapper> FamilyValueGetterModels { get; private set; }
		public IEnumerable<SearchFilterFactory> InnerSearchFilters { get; private set; }
		public IEnumerable<FamilyValuesGetterFactoryWrapper> InnerFamilyValueGetterModels { get; private set; }

		public RelayCommand SearchCommand { get; private set; }
		public RelayCommand CancelCommand { get; private set; }


		private SmartBrowserType _browserType = SmartBrowserType.FamilyAndType;
		public FamilySearchViewModel(SmartBrowserType browserType,DocumentContainer docH,
									 IEventAggregator eventAggregator,
									 IExecutor<Action> taskExecutor,
									 IMessageDialogService messageDialogService,
									 IProgressReportService progressDialogService,
									 IGetRepositoryWithMaybe<FamilyValuesGetterFactory> familyValueGetterRepository,
									 IGetRepositoryWithMaybe<SearchFilterFactory> searchFilterRepository,
									 IFactory<ISearcher<oFamily>,List<SearchModel>> familySearcherFactory,
									 IFactory<ISearcher<oType>,SearchModel> typeSearcherFactory,
									 SearchSettings searchSettings)
		{
			_browserType = browserType;
			_docH = docH;
			_eventAggregator = eventAggregator;
			_taskExecutor = taskExecutor;
			_messageDialogService = messageDialogService;
			_progressDialogService = progressDialogService;
			_familyValueGetterRepository = familyValueGetterRepository;
			_searchFilterRepository = searchFilterRepository;
			_familySearcherFactory = familySearcherFactory;
			_typeSearcherFactory = typeSearcherFactory;
			
			SearchSettings = searchSettings;
			Initialize();
		}

		
		private void Initialize()
		{
			// Commands must exist first, because InitializeObjects assigns inner search properties
			// and the handlers attached while the getters load call
			// SearchCommand.OnCanExecuteChanged.
			InitialzieCommands();
			LoadFamilyValueGetters();
			LoadSearchFilters();
			InitializeObjects();
		}


		private void InitialzieCommands()
		{
			SearchCommand = new RelayCommand(ExecuteSearchCommand, CanExecuteSearchCommand);
			CancelCommand = new RelayCommand(ExecuteCancelCommand);
		}


		private void LoadFamilyValueGetters()
		{
			// ToList materializes the wrappers once, so both filtered views and the attached
			// handlers share the same instances; a deferred Select would create fresh wrappers on
			// every enumeration.
			var ls = _familyValueGetterRepository.Get().Select(f => new FamilyValuesGetterFactoryWrapper(f)).ToList();
			FamilyValueGetterModels = ls.Where(g => g.Type == FamilyValuesGetterFactory.ValueGetterType.Simple);
			InnerFamilyValueGetterModels = ls.Where(g => g.Type == FamilyValuesGetterFactory.ValueGetterType.Inner);
			InitializeWrapperHandlers(ls);
		}


		private void LoadSearchFilters()
		{			
			var searchFilters = _searchFilterRepository.Get();
			// Only factories flagged Complex are offered at the top level, while the inner list
			// receives every filter, Complex or not.
			SearchFilters = searchFilters.Where(s => s.Type.HasFlag(SearchFilterFactory.FilterType.Complex));
			InnerSearchFilters = searchFilters;
		}


		private void InitializeObjects()
		{
			// The model receives the unwrapped first getter, and the next assignment gives
			// FamilySearch the wrapper itself, whose InnerSearch CanExecuteSearchCommand reads.
			FamilySearch = new FamilySearchWrapper(new SearchModel()
			{
				SearchCriteria = "", FamilyValueGetterFactory = FamilyValueGetterModels.FirstOrDefault().Model,
				SearchFilterFactory = SearchFilters.FirstOrDefault()
			});
			
			FamilySearch.FamilyValueGetterFactory = FamilyValueGetterModels.FirstOrDefault();

			// Each simple getter with an inner search defaults to the first inner getter and
			// filter, and these assignments trigger the handlers attached earlier.
			FamilyValueGetterModels
			.Where(f => f.InnerSearch != null)
			.ForEachExt(f =>
			{
             	f.InnerSearch.FamilyValueGetterFactory = InnerFamilyValueGetterModels.FirstOrDefault();
				f.InnerSearch.SearchFilterFactory = InnerSearchFilters.FirstOrDefault();
			});
		}


		private void InitializeWrapperHandlers(IEnumerable<FamilyValuesGetterFactoryWrapper> wrappers)
		{
			foreach (FamilyValuesGetterFactoryWrapper w in wrappers.Where(w => w.InnerSearch != null))
				w.InnerSearch.PropertyChanged += (s, e) =>
				{
					// Only the criteria text and the filter choice affect CanExecuteSearchCommand,
					// so other property changes are ignored.
					if (e.PropertyName == nameof(SearchModel.SearchCriteria) ||
					    e.PropertyName == nameof(SearchModel.SearchFilterFactory))
					{
						SearchCommand.OnCanExecuteChanged();
					}
				};
		}

		/// <summary>
		/// Closes the view before building searchers. A List&lt;SearchModel&gt; parameter replaces
		/// the current model for the family search, so three models give one searcher over all
		/// three. Any other parameter, null included, falls back to FamilySearch.Model. The type
		/// search uses FamilySearch.Model in every case.
		/// </summary>
		public void ExecuteSearchCommand(Object parameter)
		{
		    CloseView(true);

			var searchModels = new List<SearchModel> ();
			
			if (parameter is List<SearchModel> list)
			{
				searchModels = list;
			}
			else
			{
				searchModels.Add(FamilySearch.Model);
			}
			
			var searchFamiliesCmd = _familySearcherFactory.Construct(searchModels);

			_eventAggregator.GetEvent<SearchEvent<oFamily>>().Publish(new SearchData<oFamily>(SearchSettings,
																searchFamiliesCmd));

			var searchTypeCmd = _typeSearcherFactory.Construct(FamilySearch.Model);

			_eventAggregator.GetEvent<SearchEvent<oType>>().Publish(new SearchData<oType>(SearchSettings,
																	searchTypeCmd));
		}



		/// <summary>
		/// Search is allowed when the chosen getter has no inner search or its inner filter is
		/// Complex. Otherwise the inner criteria must parse as a double, so "12" enables it and
		/// "abc" or "" disables it.
		/// </summary>
		public bool CanExecuteSearchCommand(Object parameter)
		{
			if ((FamilySearch.FamilyValueGetterFactory.InnerSearch == null) ||
			    FamilySearch.FamilyValueGetterFactory.InnerSearch.SearchFilterFactory.Type.HasFlag(SearchFilterFactory.FilterType.Complex))
			{
				return true;
			}

			return double.TryParse(FamilySearch.FamilyValueGetterFactory.InnerSearch.SearchCriteria, out var _);
		}
		
		private void ExecuteCancelCommand(Object parameter)
		{
		    // Cancel closes the view with the same argument as Search but publishes nothing.
		    CloseView(true);
		}
		
		
	}
}

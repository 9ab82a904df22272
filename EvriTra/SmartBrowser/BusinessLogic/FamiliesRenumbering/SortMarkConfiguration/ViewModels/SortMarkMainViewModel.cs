/*
 * Backs a dialog that edits a sort-mark configuration for one category. The constructor stores the
 * document, the repository manager, the event aggregator and the candidate parameter lists, then
 * builds the commands and subscribes to repository events. Each configuration published through
 * RepositoryChangedEvent is copied by BindActiveConfig into the mark parameter, the sort
 * direction, four list selection view models and three filters. Save, save-as and rename requests
 * from the repository UI are answered by publishing the configuration rebuilt from the current UI
 * state by GetCurrentSBSortMarkConfiguration. The selection and filtering view models stay null
 * until a configuration has been bound, so building a configuration before that point has nothing
 * to read from.
 */
using EvriTra.CommonControls.Filtering.Implementations.Persistance;
using EvriTra.CommonControls.UI.GetValueViews;
using EvriTra.CommonControls.UI.ItemsSelection;
using EvriTra.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using EvriTra.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using EvriTra.ElementExtentions;
using EvriTra.SmartBrowser.DAL.LibraryReaders.LibraryControllers;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.Wpf.Extensions.Enums;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.Common.Model;
using EvriTra.Common.DTO;
using EvriTra.Common.Filtering.Model;
using EvriTra.Common.ValueProviders.Interfaces;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.ViewModels
{
    /// <summary>
    /// Dialog view model whose selection state is rebuilt from scratch on every bound configuration
    /// and written back into that same configuration object on save.
    /// </summary>
    public class SortMarkMainViewModel : ViewModelBaseWithUIValidation
    {
        #region Members

        private DocumentContainer _docH;
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Configuration last bound. GetCurrentSBSortMarkConfiguration mutates and returns this
        /// same instance rather than creating a new one.
        /// </summary>
        private SBSortMarkConfiguration _currentConfig;
        /// <summary>
        /// Full parameter list offered for grouping, numbering and sorting. It is also the source
        /// of the value getter/setters re-attached to deserialized parameters.
        /// </summary>
        private List<DisplayModel<ParameterData>> _availableParameters;
        /// <summary>
        /// Candidates offered in the sort-mark parts selection. Each bind copies this list into a
        /// new selection view model.
        /// </summary>
        private List<DisplayModel<NumberingPart<ParameterData>>> _sortMarkAvailableParameters;

        private RepositoryManager<SBSortMarkConfiguration> _repository;
        private DisplayModel<ParameterData> _markParameter;
        private ListSortDirection _sortDirection;
        private DisplayModel<CategoryNameAndId> _category;

        private ListViewItemSelectionViewModel<ParameterData> _groupingSelectionVm;
        private ListViewItemSelectionViewModel<ParameterData> _numberingSelectionVm;
        private ListViewItemSelectionViewModel<ParameterData> _sortingSelectionVm;
        private ListViewItemSelectionViewModel<NumberingPart<ParameterData>> _sortMarkSelectionVM;

        /// <summary>
        /// Asked for a replacement mark parameter by ChangeMarkParameterCommand. It may be null, in
        /// which case the command does nothing.
        /// </summary>
        private ISimpleListSelectionProvider<ParameterData> _sortMarkParameterProvider;
        private FilteringBy3ViewModel<oType, ParameterData, object> _filteringVm;
        /// <summary>
        /// Passed to ConstructFilteringViewModel on every bind, so each configuration gets a fresh
        /// filtering view model.
        /// </summary>
        private List<IFilterBy<oType, ParameterData, object>> _availableTypeFilters;
        #endregion

        #region Properties
        public DocumentContainer DocH
        {
            get => _docH;
            set => SetProperty(ref _docH, value);
        }
        /// <summary>
        /// The setter assigns the field without raising PropertyChanged, unlike most properties
        /// here.
        /// </summary>
        public SBSortMarkConfiguration CurrentConfig
        {
            get => _currentConfig;
            set => _currentConfig = value;
        }
        public RepositoryManager<SBSortMarkConfiguration> Repository
        {
            get => _repository;
            set => SetProperty(ref _repository, value);
        }
        public DisplayModel<ParameterData> MarkParameter
        {
            get => _markParameter;
            set => SetProperty(ref _markParameter, value);
        }
        public ListSortDirection SortDirection
        {
            get => _sortDirection;
            set => SetProperty(ref _sortDirection, value);
        }
        public DisplayModel<CategoryNameAndId> Category
        {
            get => _category;
            set => SetProperty(ref _category, value);
        }
        public ICommand ChangeMarkParameterCommand { get; private set; }
        public ICommand OkCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ListViewItemSelectionViewModel<ParameterData> GroupingSelectionVM
        {
            get => _groupingSelectionVm;
            set => SetProperty(ref _groupingSelectionVm, value);
        }
        public ListViewItemSelectionViewModel<ParameterData> NumberingSelectionVM
        {
            get => _numberingSelectionVm;
            set => SetProperty(ref _numberingSelectionVm, value);
        }
        public ListViewItemSelectionViewModel<ParameterData> SortingSelectionVM
        {
            get => _sortingSelectionVm;
            set => SetProperty(ref _sortingSelectionVm, value);
        }
        public ListViewItemSelectionViewModel<NumberingPart<ParameterData>> SortMarkSelectionVM
        {
            get => _sortMarkSelectionVM;
            set => SetProperty(ref _sortMarkSelectionVM, value);
        }
        /// <summary>
        /// Raises PropertyChanged on every assignment, including when the same instance is assigned
        /// again.
        /// </summary>
        public FilteringBy3ViewModel<oType, ParameterData, object> FilteringVM
        {
            get => _filteringVm;
            set
            {
                _filteringVm = value;
                OnPropertyChanged(nameof(FilteringVM));
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The category display model is keyed by the category Id as text and the mark parameter by
        /// its GUID, with NameSource as display text. Both arguments are dereferenced, so neither
        /// may be null. The fields are assigned before SubscribeEvents so a repository event
        /// handled afterwards finds the parameter lists in place.
        /// </summary>
        public SortMarkMainViewModel(DocumentContainer docH, RepositoryManager<SBSortMarkConfiguration> repository, IEventAggregator eventAggregator, CategoryNameAndId categoryNameAndId, ParameterData sortMarkParameter, List<DisplayModel<ParameterData>> parameters, List<DisplayModel<NumberingPart<ParameterData>>> sortMarkAvailableParameters, ISimpleListSelectionProvider<ParameterData> sortMarkParameterProvider, List<IFilterBy<oType, ParameterData, object>> availableTypeFilters)
        {
            DocH = docH;
            Repository = repository;
            _eventAggregator = eventAggregator;
            Category = new DisplayModel<CategoryNameAndId>(categoryNameAndId.Id.ToString(), categoryNameAndId.Name, categoryNameAndId);
            MarkParameter = new DisplayModel<ParameterData>(sortMarkParameter.ParameterGUID, sortMarkParameter.NameSource, sortMarkParameter);
            _availableParameters = parameters;
            _sortMarkAvailableParameters = sortMarkAvailableParameters;
            _sortMarkParameterProvider = sortMarkParameterProvider;
            _availableTypeFilters = availableTypeFilters;
            Initialize();
            SubscribeEvents();
        }

        #endregion

        #region Methods

        /// <summary>
        /// OkCommand is gated by CanExecuteOkCommand, while the cancel command has no condition.
        /// </summary>
        void Initialize()
        {
            ChangeMarkParameterCommand = new RelayCommand(ExecuteChangeMarkParameterCommand);
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new RelayCommandWithRS(ExecuteCloseCommand);
        }

        /// <summary>
        /// The repository UI drives this view model only through these events: a changed
        /// configuration is bound, and save, save-as or rename requests are answered by publishing
        /// the current configuration.
        /// </summary>
        void SubscribeEvents()
        {
            _eventAggregator.GetEvent<RepositoryChangedEvent<SBSortMarkConfiguration>>().Subscribe(BindActiveConfig);
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Subscribe(SaveConfig);
            _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Subscribe(SaveAsConfig);
            _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Subscribe(RenameConfig);
        }

        /// <summary>
        /// Also called by ExecuteOkCommand, so OK and the repository save button publish the same
        /// event.
        /// </summary>
        void SaveConfig()
        {
            _eventAggregator.GetEvent<RepositorySaveEvent<SBSortMarkConfiguration>>().Publish(GetCurrentSBSortMarkConfiguration());
        }

        void SaveAsConfig()
        {
            _eventAggregator.GetEvent<RepositorySaveAsEvent<SBSortMarkConfiguration>>().Publish(GetCurrentSBSortMarkConfiguration());
        }

        void RenameConfig()
        {
            _eventAggregator.GetEvent<RepositoryRenameEvent<SBSortMarkConfiguration>>().Publish(GetCurrentSBSortMarkConfiguration());
        }

        /// <summary>
        /// config must not be null, because MarkParameter and SortDirection are read from it
        /// directly before any null-conditional access. A configuration without a mark parameter
        /// keeps the one currently shown.
        /// </summary>
        void BindActiveConfig(SBSortMarkConfiguration config)
        {
            _currentConfig = config;

            if (config.MarkParameter != null)
            {
                MarkParameter = new DisplayModel<ParameterData>(config.MarkParameter.ParameterGUID, config.MarkParameter.NameSource, config.MarkParameter);
            }
            SortDirection = config.SortDirection;
            // Getters and setters are attached before the selection view models are built, so the
            // selected items wrapped below already carry them. Grouping, numbering and sorting
            // each receive their own copy of the available list, and a missing list becomes an
            // empty selection.
            AssignValueGettersAndSetters(config?.ParamsGroupBy);
            AssignValueGettersAndSetters(config?.ParamsNumberBy);
            AssignValueGettersAndSetters(config?.ParamsSortBy);
            AssignValueGettersAndSetters(config?.SortMarkParts);

            // grouping
            GroupingSelectionVM = new ListViewItemSelectionViewModel<ParameterData>(
                _availableParameters.Select(x => x).ToList(),
                config?.ParamsGroupBy?.Select(x => new DisplayModel<ParameterData>(x.ParameterGUID, x.NameSource, x))?.ToList() ?? new List<DisplayModel<ParameterData>>(),
                true, null, Visibility.Collapsed);

            // Numbering
            NumberingSelectionVM = new ListViewItemSelectionViewModel<ParameterData>(
                _availableParameters.Select(x => x).ToList(),
                config?.ParamsNumberBy?.Select(x => new DisplayModel<ParameterData>(x.ParameterGUID, x.NameSource, x))?.ToList() ?? new List<DisplayModel<ParameterData>>(),
                true, null, Visibility.Collapsed);

            // Sorting
            SortingSelectionVM = new ListViewItemSelectionViewModel<ParameterData>(
                _availableParameters.Select(x => x).ToList(),
                config?.ParamsSortBy?.Select(x => new DisplayModel<ParameterData>(x.ParameterGUID, x.NameSource, x))?.ToList() ?? new List<DisplayModel<ParameterData>>(),
                true, null, Visibility.Visible);

            // Sort mark parameter creation
     
            List<DisplayModel<NumberingPart<ParameterData>>> selectedSortMarkParts = config?.SortMarkParts == null ? new List<DisplayModel<NumberingPart<ParameterData>>>() :
                new List<DisplayModel<NumberingPart<ParameterData>>>(config?.SortMarkParts?.Select(x => new DisplayModel<NumberingPart<ParameterData>>(x.Parameter.ParameterGUID, x.Parameter.NameSource, x)));

            // Selected parts are keyed by their Parameter's GUID and name, so a part with a null
            // Parameter would throw while building selectedSortMarkParts above.
            SortMarkSelectionVM = new ListViewItemSelectionViewModel<NumberingPart<ParameterData>>(
                _sortMarkAvailableParameters.Select(x => x).ToList(),
                selectedSortMarkParts,
                true, null, Visibility.Visible);

            // Filters[0], Filters[1] and Filters[2] map to Filter1, Filter2 and Filter3. A null
            // FilterRules or Filters passes null for all three, while a Filters list shorter than
            // three throws on indexing.
            var filter1VM = FilteringBy3ViewModel<oType, ParameterData, object>.ConstructFilteringViewModel(_availableTypeFilters);
            
            PersitedFilterWithBooleanOperationManager<oType, ParameterData>.SetValuesByConfig(filter1VM.Filter1, config.FilterRules?.Filters?[0]);
            PersitedFilterWithBooleanOperationManager<oType, ParameterData>.SetValuesByConfig(filter1VM.Filter2, config.FilterRules?.Filters?[1]);
            PersitedFilterWithBooleanOperationManager<oType, ParameterData>.SetValuesByConfig(filter1VM.Filter3, config.FilterRules?.Filters?[2]);

            // Assigned only after all three filters are populated, so the view receives a filled
            // instance in a single change notification.
            FilteringVM = filter1VM;
        }

        /// <summary>
        /// Each deserialized parameter is matched with ParameterData.Equals against
        /// _availableParameters, and the match's ValueGetterSetter is copied onto it. For example,
        /// with [A, B] where A matches an entry whose getter is G, A gets G and B keeps its own.
        /// Any exception is swallowed, and items processed before it keep their new getters.
        /// </summary>
        void AssignValueGettersAndSetters(List<ParameterData> deserializedParams)
        {
            try
            {
                if (!deserializedParams.IsNullOrEmptyIList())
                {
                    foreach (var p in deserializedParams)
                    {
                        var assignedModel = _availableParameters.Find(x => p.Equals(x.Value));
                        if (assignedModel != null)
                        {
                            if (assignedModel.Value.ValueGetterSetter != null)
                            {
                                p.ValueGetterSetter = assignedModel.Value.ValueGetterSetter;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same matching as the ParameterData overload, applied to each part's Parameter. A part
        /// with a null Parameter throws, which silently ends the loop.
        /// </summary>
        void AssignValueGettersAndSetters(List<NumberingPart<ParameterData>> deserializedParams)
        {
            try
            {
                if (!deserializedParams.IsNullOrEmptyIList())
                {
                    foreach (var p in deserializedParams)
                    {
                        var assignedModel = _availableParameters.Find(x => p.Parameter.Equals(x.Value));
                        if (assignedModel != null)
                        {
                            if (assignedModel.Value.ValueGetterSetter != null)
                            {
                                p.Parameter.ValueGetterSetter = assignedModel.Value.ValueGetterSetter;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The UI is hidden while the repository initializes and shown afterwards.
        /// </summary>
        public async override void ViewLoaded()
        {
            UiStatus = UiState.Hidden;
            await LoadSettings();
            UiStatus = UiState.Normal;
        }

        async Task LoadSettings()
        {
            await Repository.Init();
            return;
        }

        /// <summary>
        /// OK stays disabled while validation errors exist or no sort-mark part is selected. A
        /// SortMarkSelectionVM that is still null, before any bind, counts as empty through the ??
        /// true.
        /// </summary>
        bool CanExecuteOkCommand(object obj)
        {
            if (_uiErrors.Any())
            {
                return false;
            }
            if (SortMarkSelectionVM?.SelectedItems.IsNullOrEmptyIList() ?? true)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The configuration is published before the view closes, so the publish reads selection
        /// state that is still in place.
        /// </summary>
        void ExecuteOkCommand(object obj)
        {
            SaveConfig();
            CloseView(true);
        }


        /// <summary>
        /// Writes UI state into _currentConfig and returns that object. Failures are swallowed, so
        /// a partly updated configuration can be returned. For example, a null FilteringVM leaves
        /// the lists already updated but the filters unchanged. FilterRules.Filters must already
        /// hold three slots, since they are assigned by index.
        /// </summary>
        public SBSortMarkConfiguration GetCurrentSBSortMarkConfiguration()
        {
            try
            {
                _currentConfig.MarkParameter = MarkParameter.Value;
                _currentConfig.SortDirection = SortDirection;
                _currentConfig.ParamsGroupBy = new List<ParameterData>(GroupingSelectionVM.SelectedItems.Select(x => x.Value));
                _currentConfig.ParamsNumberBy = new List<ParameterData>(NumberingSelectionVM.SelectedItems.Select(x => x.Value));
                _currentConfig.ParamsSortBy = new List<ParameterData>(SortingSelectionVM.SelectedItems.Select(x => x.Value));

                _currentConfig.SortMarkParts = new List<NumberingPart<ParameterData>>(SortMarkSelectionVM.SelectedItems.Select(x => x.Value));

                _currentConfig.FilterRules.Filters[0] = PersitedFilterWithBooleanOperationManager<oType, ParameterData>.Convert(FilteringVM.Filter1);
                _currentConfig.FilterRules.Filters[1] = PersitedFilterWithBooleanOperationManager<oType, ParameterData>.Convert(FilteringVM.Filter2);
                _currentConfig.FilterRules.Filters[2] = PersitedFilterWithBooleanOperationManager<oType, ParameterData>.Convert(FilteringVM.Filter3);
            }
            catch { }
            return _currentConfig;
        }

        /// <summary>
        /// Nothing changes when the provider returns null or a parameter equal to the current one.
        /// Otherwise the mark parameter is replaced by a new display model keyed by GUID.
        /// </summary>
        void ExecuteChangeMarkParameterCommand(object obj)
        {
            var param = _sortMarkParameterProvider?.Provide();
            if (param != null)
            {
                if (!param.Equals(MarkParameter.Value))
                {
                    MarkParameter = new DisplayModel<ParameterData>(param.ParameterGUID, param.NameSource, param);
                }
            }
        }

        /// <summary>
        /// Closes with false and publishes nothing, so edits not saved through the repository are
        /// dropped.
        /// </summary>
        void ExecuteCloseCommand(object obj)
        {
            CloseView(false);
        }
        #endregion
    }
}

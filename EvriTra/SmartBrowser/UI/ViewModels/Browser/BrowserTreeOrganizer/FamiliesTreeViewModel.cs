/*
 * Left-panel view model that builds a tree of family filters from the current library and turns
 * tree selection, search text and pressed tags into family lists published through the Prism event
 * aggregator. A FamiliesRepositoryChangedEvent leads to ChangeRepository, which loads the library
 * if it is empty, and then to ContructTreeByFilters. That method runs the organizer's filter
 * factories on a background task, builds Nodes through the current searcher and selects the first
 * filter path. Changes to SelectedNodes become SelectedTreeFilters, whose setter publishes the
 * matching families, narrowed by pressed tags, and then refreshes the tag lists. The two show
 * flags pick system or non-system families on every load. Expand and collapse keep
 * ExpandAllVisible in step, and tag edits are uploaded when the browser hides or returns to main.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using EvriTra.Common.Excecutors.Debouncers;
using EvriTra.Common.Excecutors.Interfaces;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.ElementExtentions;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Revit.SmartBrowser;
using EvriTra.SmartBrowser.DAL.LibraryReaders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Collections;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;
using EvriTra.Utilities;
using EvriTra.Wpf.Controls.CustomControls.TreeViews;
using EvriTra.Wpf.Extensions.Base;
using Autodesk.Revit.UI;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer
{
	public class FamiliesTreeViewModel : ILeftPanelViewModel
    {
        /// <summary>
        /// Only a default; the constructor always overwrites it with the given browser type.
        /// </summary>
        private SmartBrowserType _browserType = SmartBrowserType.Placement;

        private IEventAggregator _eventAggregator;

        private IExecutor<Action> _taskExecutor;

        private DocumentContainer _docH;

        private IMessageDialogService _messageDialogService;

        private IProgressReportService _progressDialogService;

        private LibraryRepositoryViewModel _lib;

        private FilterableCollection<oFamily> _filteredModels;

        private IFactory<ISearcher<FilterTree<oFamily>>, string> _filterSearcherFactory;

        private ISearcher<FilterTree<oFamily>> _searcher;

        private bool _treeIsVisible;

        private bool _expandAllVisible = true;

        private bool _tagsStaysOpen;

        /// <summary>
        /// Each entry is the chain of filters from the root down to one selected top-most node.
        /// Null means nothing is selected, and assigning the property publishes the matching family
        /// list.
        /// </summary>
        private List<IEnumerable<ITreeFilter<oFamily>>> _selectedTreeFilters;

        private ObservableCollection<TreeItemViewModel<FilterTree<oFamily>>> _nodes;

        private ObservableCollection<TreeItemViewModel<FilterTree<oFamily>>> _selectedNodes;

        private string _searchCriteria;

        private ObservableCollection<oTag> _filteredTags;

        /// <summary>
        /// Published with a null value on every tree-filter change so that any type search in
        /// progress is cleared.
        /// </summary>
        private ISearcher<oType> _typesSeacherEmpty = new EmptySearcher<oType>();

        /// <summary>
        /// Shared by both branches of SetTagsStaysOpenValue, so true and false requests pass
        /// through the same debounce window.
        /// </summary>
        private Debouncer _tagsStaysOpenDebouncer = new Debouncer(100);

        private LibraryManager _libraryManager;

        /// <summary>
        /// Set to false during bulk expand or collapse so that ExpandingCommand cannot run for each
        /// node changed in the loop.
        /// </summary>
        private bool _checkTreeState = true;

        /// <summary>
        /// Paired with _showProjectElements: each show command sets one flag and clears the other.
        /// Every library load keeps SystemFamily families only when _showProjectElements is true,
        /// so non-system families show by default.
        /// </summary>
        private bool _showLoadablefamilies = true;

        private FamilyListViewModel _familyListVm;

        private TagsListViewModel _tagsListVm;

        private FamilyTaggingViewModel _familyTaggingViewVm;

        private Visibility _tagsVisibilityOnBrowserType = Visibility.Visible;

        private bool _showProjectElements;

        public SmartBrowserType BrowserType
        {
            get
            {
                return _browserType;
            }

            set
            {
                SetProperty(ref _browserType, value);
            }
        }

        public bool ExpandAllVisible
        {
            get
            {
                return _expandAllVisible;
            }

            set
            {
                SetProperty(ref _expandAllVisible, value);
            }
        }

        public ICommand ExpandingCommand { get; set; }

        public BrowserTreeOrganizerViewModel BrowserTreeOrganizerVM { get; set; }

        public RelayCommand ShowFiltersFactoriesCommand { get; private set; }

        public RelayCommand ShowProjectElementsCommand { get; private set; }

        public RelayCommand ShowLoadableFamiliesCommand { get; private set; }

        public RelayCommand ExpandAllCommand { get; private set; }

        public RelayCommand CollapseAllCommand { get; private set; }

        public RelayCommand TreeExpanderOnMouseEnterCommand { get; private set; }

        public RelayCommand TreeExpanderOnMouseLeaveCommand { get; private set; }

        public RelayCommandWithRS ModifyFamiliesCommand { get; private set; }

        public RelayCommandWithRS AddFamiliesToModificationCommand { get; private set; }

        /// <summary>
        /// This variable is set true when mouse pointer is over the tree, and false otherwise.
        /// </summary>
        public bool TreeIsVisible
        {
            get
            {
                return _treeIsVisible;
            }

            set
            {
                SetProperty(ref _treeIsVisible, value);
            }
        }

        /// <summary>
        /// Stays open or close tags
        /// </summary>
        public bool TagsStaysOpen
        {
            get
            {
                return _tagsStaysOpen;
            }

            set
            {
                // The equality guard skips both the trace line and the change notification when
                // the value is repeated.
                if (_tagsStaysOpen != value)
                {
                    System.Diagnostics.Trace.WriteLine($"Set TagsStaysOpen:{value}");
                    SetProperty(ref _tagsStaysOpen, value);
                }
            }
        }

        /// <summary>
        /// Set property on debouncer. This prevent from loosing tags staying opened if BS and tag panel events are triggered too close
        /// The problem is that in rare case, BS event is triggerd but and tag panel event arrive to early and tags are closed
        /// </summary>
        /// <param name="tagsStaysOpen"></param>
        public void SetTagsStaysOpenValue(bool tagsStaysOpen)
        {
            // Both the open and the close action go through the one debouncer, so a close request
            // is handled the same way as an open request.
            if (tagsStaysOpen)
                _tagsStaysOpenDebouncer.Debounce(() =>
                {
                    SetTagsStaysOpenTrue();
                });
            else
                _tagsStaysOpenDebouncer.Debounce(() =>
                {
                    SetTagsStaysOpenFalse();
                });
        }

        /// <summary>
        /// Set True tags staying open
        /// </summary>
        public void SetTagsStaysOpenTrue()
        {
            TagsStaysOpen = true;
        }

        /// <summary>
        /// Set False tags staying open
        /// </summary>
        public void SetTagsStaysOpenFalse()
        {
            // Publishing the hide event also reaches TagsSerialize, which this class subscribes
            // to, so closing the tags uploads any pending tag edits.
            TagsStaysOpen = false;
            _eventAggregator.GetEvent<SmartBrowserHideEvent>().Publish();
        }

        /// <summary>
        /// Filters from Tree
        /// </summary>
        public List<IEnumerable<ITreeFilter<oFamily>>> SelectedTreeFilters
        {
            get { return _selectedTreeFilters; }
            set
            {
                // The order matters: the field is stored first, then the type search is cleared,
                // then families are published. A null filter list publishes an empty list;
                // otherwise the list comes from the tree filters, narrowed by pressed tags.
                SetProperty(ref _selectedTreeFilters, value);
                _eventAggregator.GetEvent<SearchEvent<oType>>()
                    .Publish(new SearchData<oType>(null, _typesSeacherEmpty));
                _eventAggregator.GetEvent<FamilyCollectionChangedEvent>()
                    .Publish(SelectedTreeFilters == null
                        ? new List<oFamily>()
                        : FamiliesSearchByTagsSelected());
            }
        }

        public ObservableCollection<TreeItemViewModel<FilterTree<oFamily>>> Nodes
        {
            get { return _nodes; }
            set { SetProperty(ref _nodes, value); }
        }

        public ObservableCollection<TreeItemViewModel<FilterTree<oFamily>>> SelectedNodes
        {
            get { return _selectedNodes; }
            set { SetProperty(ref _selectedNodes, value); }
        }

        /// <summary>
        /// True only when the tree is empty while filtering still produced models, for example when
        /// a search text matches no filter. If Nodes holds no items and _filteredModels has one,
        /// the result is true; if either is null, the result is false.
        /// </summary>
        public bool FiltersFound
        {
            get
            {
                if (Nodes == null || _filteredModels == null)
                    return false;
                return Nodes.FirstOrDefault() == null && _filteredModels.FirstOrDefault() != null;
            }
        }

        /// <summary>
        /// The setter ignores the value, so a binding cannot change the flag. Only the show
        /// commands change it, and they raise PropertyChanged for this name themselves.
        /// </summary>
        public bool IsProjectElementsChecked
        {
            get
            {
                return _showProjectElements;
            }
            set { }
        }

        /// <summary>
        /// Read-only in practice, like IsProjectElementsChecked; its state follows
        /// _showLoadablefamilies.
        /// </summary>
        public bool IsLoadableFamiliesIsChecked
        {
            get
            {
                return _showLoadablefamilies;
            }
            set { }
        }

        /// <summary>
        /// Every assignment rebuilds the searcher and the tree through SearchTree and expands all
        /// nodes, including the null assignment made by ResetSearch.
        /// </summary>
        public string SearchCriteria
        {
            get { return _searchCriteria; }
            set
            {
                SetProperty(ref _searchCriteria, value);
                SearchTree();
                
            }
        }

        public ObservableCollection<oTag> FilteredTags
        {
            get { return _filteredTags; }
            set
            {
                SetProperty(ref _filteredTags, value);
            }
        }

        public FamilyListViewModel FamilyListVm
        {
            get
            {
                return _familyListVm;
            }
            set
            {
                SetProperty(ref _familyListVm, value);
            }
        }

        public TagsListViewModel TagsListVm
        {
            get
            {
                return _tagsListVm;
            }
            set
            {
                SetProperty(ref _tagsListVm, value);
            }
        }

        public FamilyTaggingViewModel FamilyTaggingVm
        {
            get
            {
                return _familyTaggingViewVm;
            }
            set
            {
                SetProperty(ref _familyTaggingViewVm, value);
            }
        }

        public Visibility TagsVisibilityOnBrowserType
        {
            get
            {
                // Annotation and ParameterSetter browsers always hide tags. For every other type,
                // the getter writes Visible back into the field and returns it, so a value set
                // through the setter is replaced on the next read.
                if (_browserType == SmartBrowserType.Annotation || _browserType == SmartBrowserType.ParameterSetter)
                    return Visibility.Collapsed;
                else
                    return _tagsVisibilityOnBrowserType = Visibility.Visible;
            }
            set
            {
                SetProperty (ref _tagsVisibilityOnBrowserType, value);
            }
        }

        /// <summary>
        /// SelectedNodes is created and hooked up here, so every later selection change goes
        /// through SelectedNodes_CollectionChanged. The family and tag list view models are written
        /// straight to their fields and raise no change notification.
        /// </summary>
        public FamiliesTreeViewModel(SmartBrowserType browserType,
                                        DocumentContainer docH,
                                        IEventAggregator eventAggregator,
                                        IExecutor<Action> taskExecutor,
                                        IMessageDialogService messageDialogService,
                                        IProgressReportService progressDialogService,
                                        BrowserTreeOrganizerViewModel browserTreeOrganizerVM,
                                        IFactory<ISearcher<FilterTree<oFamily>>, string> filterSearcherFactory,
                                        FamilyListViewModel familyListViewModel,
                                        LibraryManager libraryManager,
                                        TagsListViewModel tagsListViewModel
                                        )
        {
            _browserType = browserType;
            _docH = docH;
            _eventAggregator = eventAggregator;
            _taskExecutor = taskExecutor;
            _messageDialogService = messageDialogService;
            _progressDialogService = progressDialogService;
            SelectedNodes = new ObservableCollection<TreeItemViewModel<FilterTree<oFamily>>>();
            SelectedNodes.CollectionChanged += SelectedNodes_CollectionChanged;
            BrowserTreeOrganizerVM = browserTreeOrganizerVM;
            _filterSearcherFactory = filterSearcherFactory;
            _libraryManager = libraryManager;

            InitializeCommands();
            SubscribeEvents();
            _familyListVm = familyListViewModel;
            _tagsListVm = tagsListViewModel;


        }

        /// <summary>
        /// Rebuilds with the same library, so the organizer is not given the repository again.
        /// </summary>
        public void OnOrganiseClose()
        {
            ContructTreeByFilters(true);
        }

        private void SelectedNodes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Selected nodes are reduced with CollectDistinctTopNodes, and each remaining node
            // becomes its filter chain from the root. An empty selection leaves the list null,
            // which publishes an empty family list.
            List<IEnumerable<ITreeFilter<oFamily>>> filters = null;

            if (SelectedNodes != null && SelectedNodes.Count > 0)
            {
                var distinctNodes = TreeItemViewModel<FilterTree<oFamily>>.CollectDistinctTopNodes(SelectedNodes.ToList());

                if (!CollectionUtils.IsNullOrEmptyIList(distinctNodes))
                {
                    filters = new List<IEnumerable<ITreeFilter<oFamily>>>();
                    foreach (var i in distinctNodes)
                    {
                        var filter = i.NodeItem.GetFromRoot().ToList();
                        if (filter != null) filters.Add(filter);
                    }
                }
            }

            SelectedTreeFilters = filters;

            // Runs after SelectedTreeFilters has republished the family list, so the tags follow
            // the new selection.
            OnNodesSelectionTagsChecker(); 
        }

        /// <summary>
        /// If family is found and nodes are selected.
        /// </summary>
        private void OnNodesSelectionTagsChecker()
        {
            // Does nothing when no families are filtered. The second condition is true when the
            // localized "All" node is selected or the selection is empty; in that case the tags of
            // all families are loaded. Any other selection loads only the tags of the filtered
            // families.
            if (FamilyListVm.FilteredFamilies.Count() == 0)
                return;
            else if (!(!SelectedNodes.Any(x => x.DisplayName == SmartBrowserMui.GetString("labelAll", "All")) && SelectedNodes.Count() != 0))
            {
                FamilyListVm.GetAllFamiliesTags(); //this is more about tags initialization
                return;
            }

            FamilyListVm.GetAllFilteredFamiliesTags();
        }

        private void SubscribeEvents()
        {
            // The async lambda awaits ChangeRepository, which catches its own exceptions.
            _eventAggregator.GetEvent<FamiliesRepositoryChangedEvent>()
                .Subscribe(async args => await ChangeRepository(args));

            _eventAggregator.GetEvent<SearchEvent<oFamily>>().Subscribe(SearchFamilies);

            _eventAggregator.GetEvent<SelectedTagsChanged>().Subscribe(FamiliesFilterByTagsSelected);

            _eventAggregator.GetEvent<SelectedFamilyForTagsChanged>().Subscribe(InitTagging);

            // Returning to main and hiding the browser both run the same tag upload.
            _eventAggregator.GetEvent<BackToMainEvent>().Subscribe(TagsSerialize);

            _eventAggregator.GetEvent<SmartBrowserHideEvent>().Subscribe(TagsSerialize);
        }

        private void InitializeCommands()
        {
            ShowFiltersFactoriesCommand = new RelayCommand(ExecuteShowFiltersFactoriesCommand);

            CollapseAllCommand = new RelayCommand(ExecuteCollapseAllCommand);

            ExpandAllCommand = new RelayCommand(ExecuteExpandAllCommand);

            TreeExpanderOnMouseEnterCommand = new RelayCommand(SetTreeVisible);

            TreeExpanderOnMouseLeaveCommand = new RelayCommand(SetTreeCollapsed);

            ModifyFamiliesCommand = new RelayCommandWithRS(ExecuteModifyFamiliesCommand, IsTreeSelected);

            AddFamiliesToModificationCommand = new RelayCommandWithRS(ExecuteAddFamiliesToModificationCommand, IsTreeSelected);

            ExpandingCommand = new RelayCommand(ExecuteExpandingCommand, CanExecuteExpandingCommand);

            ShowProjectElementsCommand = new RelayCommand(ExecuteShowProjectElements);

            ShowLoadableFamiliesCommand = new RelayCommand(ExecuteShowLoadableFamilies);
        }

        /// <summary>
        /// Disables the expanding command while a bulk expand or collapse is running.
        /// </summary>
        private bool CanExecuteExpandingCommand(object obj)
        {
            return _checkTreeState;
        }

        private void ExecuteExpandingCommand(object obj)
        {
            try
            {
                // ExpandAllVisible flips only when the whole tree is fully expanded or fully
                // collapsed, so the button offers the opposite action. A tree in a mixed state
                // leaves it unchanged.
                if (AreAllNodesExpandedCollapsed(true) && ExpandAllVisible == true)
                    ExpandAllVisible = false;
                else if (AreAllNodesExpandedCollapsed(false) && ExpandAllVisible == false)
                    ExpandAllVisible = true;
            }
            catch { }
        }

        /// <summary>
        /// A null or empty Nodes collection counts as matching either state and returns true.
        /// </summary>
        private bool AreAllNodesExpandedCollapsed(bool state)
        {
            try
            {
                if (Nodes != null && Nodes.Count > 0)
                {
                    foreach (var node in Nodes)
                    {
                        if(!AreAllNodesExpandedCollapsed(node, state)) return false;
                    }
                }
            }
            catch { }

            return true;
        }

        private bool AreAllNodesExpandedCollapsed(TreeItemViewModel<FilterTree<oFamily>> node, bool state)
        {
            try
            {
                if (node != null)
                {
                    //item is collapsed when all is expanded which is NOT(!) what we want
                    if (node.IsExpanded != state && !CollectionUtils.IsNullOrEmptyIList(node.Children))
                        return false;

                    if (!CollectionUtils.IsNullOrEmptyIList(node.Children))
                    {
                        foreach (var child in node.Children)
                        {
                            if (!AreAllNodesExpandedCollapsed(child, state)) return false;
                        }
                    }
                }
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Shows only SystemFamily families: it publishes them, clears the search, and rebuilds the
        /// tree from the same library under the new flag. It does nothing until a library has been
        /// received.
        /// </summary>
        private void ExecuteShowProjectElements(object obj)
        {
            IEnumerable<oFamily> filteredFamilies = null;

            if (_lib == null)
                return;

            filteredFamilies = _lib.Lib.Family.Where(f => f.SystemFamily);

            _showProjectElements = true;
            _showLoadablefamilies = false;

            _eventAggregator.GetEvent<FamilyCollectionChangedEvent>().Publish(filteredFamilies);
            _eventAggregator.GetEvent<ClearSearchEvent>().Publish();
            ContructTreeByFilters(true);
            ResetSearch();
            OnPropertyChanged("IsProjectElementsChecked");
            OnPropertyChanged("IsLoadableFamiliesIsChecked");

        }

        /// <summary>
        /// Mirror of ExecuteShowProjectElements for non-system families; it sets the flags the
        /// other way round.
        /// </summary>
        private void ExecuteShowLoadableFamilies(object obj)
        {
            IEnumerable<oFamily> filteredFamilies = null;

            if (_lib == null)
                return;

            filteredFamilies = _lib.Lib.Family.Where(f => !f.SystemFamily);

            _showProjectElements = false;
            _showLoadablefamilies = true;

            _eventAggregator.GetEvent<FamilyCollectionChangedEvent>().Publish(filteredFamilies);
            _eventAggregator.GetEvent<ClearSearchEvent>().Publish();
            ContructTreeByFilters(true);
            ResetSearch();
            OnPropertyChanged("IsProjectElementsChecked");
            OnPropertyChanged("IsLoadableFamiliesIsChecked");
        }

        private void ExecuteCollapseAllCommand(object obj)
        {
            // The guard is restored after the try block, so it is reset even when expanding a node
            // throws.
            _checkTreeState = false;
            try
            {
                if (Nodes != null && Nodes.Count > 0)
                {
                    foreach (var node in Nodes)
                    {
                        ExpandCollapseNode(node, false);
                    }
                    // Set only when nodes exist; an empty tree leaves the button state as it was.
                    ExpandAllVisible = true;
                }
            }
            catch { }
            _checkTreeState = true;
        }

        private void ExecuteExpandAllCommand(object obj)
        {
            _checkTreeState = false;
            try
            {
                if (Nodes != null && Nodes.Count > 0)
                {
                    foreach (var node in Nodes)
                    {
                        ExpandCollapseNode(node, true);
                    }
                    // After a full expand, the button switches to offering collapse.
                    ExpandAllVisible = false;
                }
            }
            catch { }
            _checkTreeState = true;
        }

        /// <summary>
        /// Sets the node and then every descendant, depth first.
        /// </summary>
        private void ExpandCollapseNode(TreeItemViewModel<FilterTree<oFamily>> node, bool expanded)
        {
            try
            {
                if (node != null)
                {
                    node.IsExpanded = expanded;

                    if (!CollectionUtils.IsNullOrEmptyIList(node.Children))
                    {
                        foreach (var child in node.Children)
                        {
                            ExpandCollapseNode(child, expanded);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// This method is set Tree visible
        /// </summary>
        /// <param name="obj"></param>
        private void SetTreeVisible(object obj)
        {
            TreeIsVisible = true;
        }

        /// <summary>
        /// This method is set Tree collapsed
        /// </summary>
        /// <param name="obj"></param>
        private void SetTreeCollapsed(object obj)
        {
            TreeIsVisible = false;
        }

        /// <summary>
        /// Builds a new tagging view model from the currently filtered and selected families. If
        /// the old one had unsaved changes, the new one is marked changed too, so TagsSerialize
        /// still uploads them later. With no filtered families, the current tagging view model is
        /// kept.
        /// </summary>
        public void InitTagging()
        {
            if (_familyListVm.FilteredFamilies != null && _familyListVm.FilteredFamilies.Count() != 0)
            {
                if (FamilyTaggingVm != null && FamilyTaggingVm.IsChanged == true)
                {
                    FamilyTaggingVm = new FamilyTaggingViewModel(_eventAggregator, _familyListVm.FilteredFamilies, _familyListVm.Selected, _libraryManager, _familyListVm.LibraryRepositoryVm);

                    FamilyTaggingVm.IsChanged = true;

                    return;
                }
                else
                {
                    FamilyTaggingVm = new FamilyTaggingViewModel(_eventAggregator, _familyListVm.FilteredFamilies, _familyListVm.Selected, _libraryManager, _familyListVm.LibraryRepositoryVm);
                }
            }
        }

        /// <summary>
        /// The tree is rebuilt only when the organizer dialog returns true; cancelling keeps the
        /// current tree.
        /// </summary>
        private void ExecuteShowFiltersFactoriesCommand(object parameter)
        {
            var organizerWindow = new BrowserTreeOrganizerWindow(BrowserTreeOrganizerVM);
            var organizerResult = organizerWindow.ShowDialog();

            if (organizerResult == true)
            {
                ContructTreeByFilters(true);
            }
        }

        /// <summary>
        /// Uploads the tag data for the repository's full name, then clears IsChanged so the next
        /// hide or back event does not upload again.
        /// </summary>
        private async void TagsSerialize()
        {
            if (FamilyTaggingVm != null && FamilyTaggingVm.IsChanged)
            {
                _libraryManager.UploadXmlData(_familyListVm.LibraryRepositoryVm.FullName);
                FamilyTaggingVm.IsChanged = false;
            }
        }

        /// <summary>
        /// After tagging closes with changes, reloads all tags and publishes BackToMainEvent, which
        /// in turn runs TagsSerialize.
        /// </summary>
        public void OnTaggingCLose()
        {
            if(FamilyTaggingVm != null && FamilyTaggingVm.IsChanged)
            {
                FamilyListVm.GetAllFamiliesTags();
                _eventAggregator.GetEvent<BackToMainEvent>().Publish();
            }
        }

        /// <summary>
        /// A library with no families is loaded on a background task with progress. The
        /// continuation is scheduled on the synchronization context captured when it is created, so
        /// it must start on the UI thread. It publishes the finished event, rebuilds the tree,
        /// hands the library to the manager and refreshes tags. A library that is already loaded
        /// goes through the same steps at once, and a null library only clears the tree.
        /// </summary>
        private async Task ChangeRepository(LibraryRepositoryViewModel libraryRepository)
        {
            try
            {
                _lib = libraryRepository;

                if (_lib != null)
                {
                    if (CollectionUtils.IsNullOrEmptyIList(_lib?.Lib?.Family))
                    {
                        _eventAggregator.GetEvent<FamiliesLibraryLoadingStartedEvent>().Publish();

                        await Task.Run(() =>
                        {
                            _lib.Load(withProgress: true).Where(f => _showProjectElements ? f.SystemFamily : !f.SystemFamily);
                        }).ContinueWith(t =>
                        {
                            _eventAggregator.GetEvent<FamilyLoadingFinishedEvent>().Publish();
                            ContructTreeByFilters(false);
                            _libraryManager.families = _lib.Lib;
                            FamilyListVm.GetAllFamiliesTags();
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    else
                    {
                        ContructTreeByFilters(false);
                        _libraryManager.families = _lib.Lib;
                        FamilyListVm.GetAllFamiliesTags();
                    }
                }
                else
                    ContructTreeByFilters(false);
            }
            catch { }
        }

        /// <summary>
        /// Clearing SelectedNodes fires the collection handler, which sets SelectedTreeFilters to
        /// null and publishes an empty list. Because the method is async void, callers continue as
        /// soon as the background filtering starts. Nodes and the selected filters are set only
        /// after that filtering finishes.
        /// </summary>
        private async void ContructTreeByFilters(bool sameLib)
        {
            Nodes = null;
            SelectedNodes.Clear();
            if (_lib != null)
            {
                ResetSearch();
                _eventAggregator.GetEvent<FamilyLoadingStartedEvent>().Publish();

                _filteredModels = new FilterableCollection<oFamily>();

                // Only a new library is passed to the organizer; rebuilds for the same library
                // keep its current factories.
                if(!sameLib)
                    BrowserTreeOrganizerVM.ChangeRepository(_lib);

                await Task.Run(() =>
                {
                    // Filtering runs off the UI thread, using the organizer's current filter
                    // factories and the system or non-system choice.
                    _filteredModels.Filter(_lib.Load(withProgress: false).Where(f => _showProjectElements ? f.SystemFamily : !f.SystemFamily), BrowserTreeOrganizerVM.FilterFactories);
                });

                Nodes = SearchTree(_filteredModels, _searcher);

                // Selects at most the first filter from the filtering result as the initial path,
                // so the family list is filled. SelectedNodes is not changed, so no tree node is
                // highlighted.
                SelectedTreeFilters = new()
                {
                   _filteredModels.Filters.Take(1)
                };

                _eventAggregator.GetEvent<FamilyLoadingFinishedEvent>().Publish();
            }
            else
            {
                SelectedTreeFilters = null;
            }
        }

        /// <summary>
        /// A null search text becomes an empty string before it is given to the factory.
        /// </summary>
        private void SearchTree()
        {
            _searcher = _filterSearcherFactory.Construct(SearchCriteria ?? "");

            Nodes = SearchTree(_filteredModels, _searcher);

            ExecuteExpandAllCommand(null);
        }

        /// <summary>
        /// Returns null when the searcher returns null, which leaves Nodes null and makes
        /// FiltersFound false.
        /// </summary>
        private ObservableCollection<TreeItemViewModel<FilterTree<oFamily>>> SearchTree(IEnumerable<FilterTree<oFamily>> collection, ISearcher<FilterTree<oFamily>> searcher)
        {
            var filters = searcher.Search(collection);

            if (filters != null)
            {
                var nodes = new List<TreeItemViewModel<FilterTree<oFamily>>>();

                ConvertToTreeItemViewModels(ref nodes, filters, null);

                return new ObservableCollection<TreeItemViewModel<FilterTree<oFamily>>>(nodes);
            }

            return null;
        }

        /// <summary>
        /// Recursive: each child is created with its parent node, and Children is assigned only
        /// when inner filters exist, so leaves keep their default Children. The list passed in is
        /// filled and also returned.
        /// </summary>
        public List<TreeItemViewModel<FilterTree<oFamily>>> ConvertToTreeItemViewModels(ref List<TreeItemViewModel<FilterTree<oFamily>>> nodes, IEnumerable<FilterTree<oFamily>> filters, TreeItemViewModel<FilterTree<oFamily>> parent)
        {
            foreach (var filter in filters)
            {
                var node = new TreeItemViewModel<FilterTree<oFamily>>(filter.Filter.TextValue, filter, parent);

                if (!CollectionUtils.IsNullOrEmptyIList(filter.InnerFilters))
                {
                    var children = new List<TreeItemViewModel<FilterTree<oFamily>>>();
                    ConvertToTreeItemViewModels(ref children, filter.InnerFilters, node);

                    node.Children = children;
                }

                nodes.Add(node);
            }
            return nodes;
        }

        /// <summary>
        /// Setting SearchCriteria to null already rebuilds the tree and expands all nodes through
        /// the setter. The searcher is then built again, this time from a null text.
        /// </summary>
        private void ResetSearch()
        {
            SearchCriteria = null;

            _searcher = _filterSearcherFactory.Construct(SearchCriteria);
        }

        /// <summary>
        /// Searches the whole library, limited by the system-family flag, when the settings ask for
        /// all catalogs or no tree filter is selected. Otherwise it searches only the families
        /// matched by the selected filter paths. With no library, nothing is published.
        /// </summary>
        private void SearchFamilies(SearchData<oFamily> searchData)
        {
            ResetTreeViewSelection();

            IEnumerable<oFamily> filteredFamilies = null;

            if (searchData.Settings.SearchInAllCatalogs || SelectedTreeFilters == null)
            {
                if (_lib == null)
                    return;

                filteredFamilies = searchData.Searcher.Search(_lib?.Load(withProgress: false).Where(f => _showProjectElements ? f.SystemFamily : !f.SystemFamily));

            }
            else
            {
                var filteredModels = SelectedTreeFilters == null
                    ? new List<oFamily>()
                    : _filteredModels.GetFiltered(SelectedTreeFilters);

                filteredFamilies = searchData.Searcher.Search(filteredModels);
            }

            _eventAggregator.GetEvent<FamilyCollectionChangedEvent>().Publish(filteredFamilies);
        }

        /// <summary>
        /// When any filter path is selected, clears IsSelected on every node in the tree.
        /// </summary>
        private void ResetTreeViewSelection()
        {
            try
            {
                if (SelectedTreeFilters != null)
                {
                    foreach (var filter in SelectedTreeFilters)
                    {
                        SetSelected(false);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// The modify and add commands are enabled only while at least one filter path is selected.
        /// </summary>
        private bool IsTreeSelected(object obj)
        {
            return !CollectionUtils.IsNullOrEmptyList(SelectedTreeFilters);
        }

        /// <summary>
        /// Publishes the families matched by the selected filter paths without the tag narrowing,
        /// then sends a success event to GA4.
        /// </summary>
        public void ExecuteModifyFamiliesCommand(object parameter)
        {
            _eventAggregator.GetEvent<ModifyFamiliesChangedEvent>().Publish(_filteredModels.GetFiltered(SelectedTreeFilters));
            Ga4Helper.SendSuccessEventToGa("FamiliesTreeModifyFamiliesCmd", "None");
        }

        /// <summary>
        /// Same family set as ExecuteModifyFamiliesCommand, published to add to an existing job.
        /// </summary>
        public void ExecuteAddFamiliesToModificationCommand(object parameter)
        {
            _eventAggregator.GetEvent<AddFamiliesToExistingJobChangedEvent>().Publish(_filteredModels.GetFiltered(SelectedTreeFilters));
            Ga4Helper.SendSuccessEventToGa("FamiliesTreeAddFamiliesToModificationCmd", "None");
        }

        /// <summary>
        /// Walks every root node and clears or sets selection down its subtree.
        /// </summary>
        private void SetSelected(bool selected)
        {
            try
            {
                if (Nodes != null && Nodes.Count > 0)
                {
                    foreach (var node in Nodes)
                    {
                        SetSelected(node, selected);
                    }
                }
            }
            catch { }
        }

        private void SetSelected(TreeItemViewModel<FilterTree<oFamily>> node, bool selected)
        {
            try
            {
                if (node != null)
                {
                    node.IsSelected = selected;

                    if (!CollectionUtils.IsNullOrEmptyIList(node.Children))
                    {
                        foreach (var child in node.Children)
                        {
                            SetSelected(child, selected);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Republishes the families after a tag change. Tag lists are refreshed only for a specific
        /// selection that does not include the "All" node.
        /// </summary>
        private void FamiliesFilterByTagsSelected()
        {
            _eventAggregator.GetEvent<FamilyCollectionChangedEvent>().Publish(SelectedTreeFilters == null
                        ? new List<oFamily>()
                        : FamiliesSearchByTagsSelected());

            if (!SelectedNodes.Any(x => x.DisplayName == SmartBrowserMui.GetString("labelAll", "All")) && SelectedNodes.Count() != 0)
            {
                OnNodesSelectionTagsChecker();
            }
        }

        /// <summary>
        /// The tree matches are narrowed through the library manager only when at least one tag is
        /// pressed; otherwise the tree matches are returned as they are.
        /// </summary>
        private IList<oFamily> FamiliesSearchByTagsSelected()
        {
            IList<oFamily> filteredModels;

            filteredModels = _filteredModels.GetFiltered(SelectedTreeFilters);

            if (TagsListVm.PressedTagList.Count > 0)
                return _libraryManager.GetFilteredFamiliesByTags(filteredModels.ToList(), TagsListVm.PressedTagList);
                
            else
                return filteredModels;
        }

        /// <summary>
        /// Returns false only when more than one tag is pressed and the family is already in the
        /// list. For example, with two pressed tags and the family present, the result is false;
        /// with one pressed tag, the result is always true.
        /// </summary>
        private bool CheckIfFamilyAlreadyExist(List<oFamily> combined, oFamily family)
        {
            if (TagsListVm.PressedTagList.Count > 1 && combined.Any(x => x == family))
                return false;
            else
                return true;
        }
    }
}

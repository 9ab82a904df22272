/*
 * A view model for a list of library families: it holds the filtered families shown, the current
 * selection and tag list, and commands to switch thumbnail layouts, open a family and send
 * families to modification. It works mostly through Prism's event aggregator: it subscribes to
 * collection and loading events to update FilteredFamilies and IsLoading, and publishes selection,
 * open, modify and tag-list events for other view models. Layout changes go to an
 * IViewLayoutManager, which the constructor hands this instance so it can read ViewLayoutSize and
 * the zoom values. Drops run the optional SelectedFamilyViewModel's load command.
 */
using EvriTra.Common.Excecutors.Interfaces;
using EvriTra.CommonControls.UI;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.CommonControls.UI.ViewLayoutManagement;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.ElementExtentions;
using EvriTra.SmartBrowser.DAL.LibraryReaders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Utilities;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// Serves both as the main control's view model and as the layout source for its
    /// IViewLayoutManager.
    /// </summary>
    public class FamilyListViewModel : IMainControlViewModel, IViewLayoutViewModel
    {
        public SmartBrowserType BrowserType
        {
            get { return _browserType; }
            set { SetProperty(ref _browserType, value); }
        }

        public ViewLayout ViewType
        {
            get
            {
                return _viewType;
            }
            set
            {
                SetProperty(ref _viewType, value);
            }
        }

        private void SetViewType(ViewLayout viewType)
        {
            ViewLayoutManager.SetViewType(viewType);
        }

        #region Bindings

        public bool CanModifyFamilies
        {
            get
            {
                return _canModifyFamilies;
            }
            set
            {
                SetProperty(ref _canModifyFamilies, value);
            }
        }

        #endregion

        public IActionDropHandler ActionDropHandler
        {
            get { return _actionDropHandler; }
            set { _actionDropHandler = value; }
        }

        public RelayCommandWithRS DetailsViewCommand { get; private set; }
        public RelayCommandWithRS LargeThumbnailsViewCommand { get; private set; }
        public RelayCommandWithRS ThumbnailsViewCommand { get; private set; }
        public RelayCommandWithRS MediumThumbnailsViewCommand { get; private set; }
        public RelayCommandWithRS OpenFamilyCommand { get; private set; }
        public RelayCommandWithRS ModifyFamiliesCommand { get; private set; }
        public RelayCommandWithRS AddFamiliesToModificationCommand { get; private set; }

        public RelayCommand OpenTagsCommand { get; private set; }


        private IEventAggregator _eventAggregator;
        /// <summary>
        /// The constructor always overwrites this default with its browserType argument.
        /// </summary>
        private SmartBrowserType _browserType = SmartBrowserType.ENTIRE_LIBRARY;
        private bool _canModifyFamilies;
        private EvriTra.Common.Excecutors.Interfaces.IExecutor<Action> _taskExecutor;
        private ViewLayout _viewType = ViewLayout.Medium;
        private DocumentContainer _docH;
        private IMessageDialogService _messageDialogService;
        private IProgressReportService _progressDialogService;
        private IActionDropHandler _actionDropHandler;
        /// <summary>
        /// Thumbnail size for each layout. Each layout command's CanExecute compares ZoomValueWidth
        /// with this entry for its own layout.
        /// </summary>
        private Dictionary<ViewLayout, int> _viewLayoutSize = new Dictionary<ViewLayout, int>
        {
            {ViewLayout.ExtraLarge, 90 },
            {ViewLayout.Medium, 70 },
            {ViewLayout.Large, 50 },
            {ViewLayout.SmallThumbnail, 40 }
        };
        /// <summary>
        /// Only the width is used by the layout commands' CanExecute checks. At the starting 80, no
        /// layout entry matches, so all four layout commands start enabled.
        /// </summary>
        private int _zoomValueWidth = 80;
        private int _zoomValueHeight = 80;

        public ObservableCollection<oFamily> Selected
        {
            get { return _selected; }
            set
            {
                SetProperty(ref _selected, value);
                // Publishes only when the whole collection is replaced, including with null.
                // Adding or removing items in the current collection does not go through this
                // setter and publishes nothing.
                _eventAggregator?.GetEvent<FamilySelectionChangedEvent>().Publish(_selected);
            }
        }

        private ObservableCollection<oFamily> _selected;


        private IEnumerable<oFamily> _filteredFamilies;




        public IEnumerable<oFamily> FilteredFamilies
        {
            get { return _filteredFamilies; }
            set { SetProperty(ref _filteredFamilies, value); }
        }

        private List<oTag> _allFamiliesTags;
        public List<oTag> AllFamiliesTags
        {
            get
            {
                return _allFamiliesTags;
            }
            set { SetProperty(ref _allFamiliesTags, value); }
        }

        private LibraryRepositoryViewModel _libraryRepositoryVm;
        private LibraryManager _libraryManager;
        private bool _isLoading;
        private SelectedFamilyViewModel _selectedFamilyViewModel;

        public LibraryRepositoryViewModel LibraryRepositoryVm
        {
            get
            {
                return _libraryRepositoryVm;
            }
            set
            {
                SetProperty(ref _libraryRepositoryVm, value);
            }
        }

        public LibraryManager LibraryManager
        {
            get
            {
                return _libraryManager;
            }
            set
            {
                SetProperty(ref _libraryManager, value);
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                // Raises IsLoading's change notification on every assignment, even when the value
                // is unchanged.
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        private bool _isSystemFamilies = false;

        public IViewLayoutManager ViewLayoutManager { get; set; }

        public FamilyListViewModel(SmartBrowserType browserType, DocumentContainer docH, IEventAggregator eventAggregator,
            EvriTra.Common.Excecutors.Interfaces.IExecutor<Action> taskExecutor
            , IMessageDialogService messageDialogService, IProgressReportService progressDialogService
            , LibraryManager libraryManager, IViewLayoutManager viewLayoutManager,
            IActionDropHandler actionDropHandler,
            SelectedFamilyViewModel selectedFamilyViewModel = null)
        {

            // eventAggregator, actionDropHandler and viewLayoutManager are dereferenced here
            // without null checks, so all three are required. selectedFamilyViewModel may be null,
            // which turns drop loading off.
            BrowserType = browserType;
            _docH = docH;
            _eventAggregator = eventAggregator;
            _taskExecutor = taskExecutor;
            _messageDialogService = messageDialogService;
            _progressDialogService = progressDialogService;

            // Each layout command is disabled only when it is already the active layout and the
            // zoom width equals that layout's size. For example, with ViewType Medium and
            // ZoomValueWidth 70, ThumbnailsViewCommand is disabled, but with width 80 it stays
            // enabled so the size can be re-applied.
            DetailsViewCommand = new RelayCommandWithRS(ExecuteDetailsViewCommand,
                (args) =>
                {
                    return !(_viewType == ViewLayout.SmallThumbnail && _viewLayoutSize[ViewLayout.SmallThumbnail] == ZoomValueWidth);
                }
                );
            LargeThumbnailsViewCommand = new RelayCommandWithRS(ExecuteLargeThumbnailsViewCommand,
                (args) =>
                {
                    return !(_viewType == ViewLayout.ExtraLarge && _viewLayoutSize[ViewLayout.ExtraLarge] == ZoomValueWidth);
                }
                );
            ThumbnailsViewCommand = new RelayCommandWithRS(ExecuteThumbnailsViewCommand,
             (args) =>
             {
                 return !(_viewType == ViewLayout.Medium && _viewLayoutSize[ViewLayout.Medium] == ZoomValueWidth);
             }
                );
            MediumThumbnailsViewCommand = new RelayCommandWithRS(ExecuteMediumThumbnailsViewCommand,
                (args) =>
                {
                    return !(_viewType == ViewLayout.Large && _viewLayoutSize[ViewLayout.Large] == ZoomValueWidth);
                }
                );

            // Open needs exactly one selected family; modify and add-to-modification accept any
            // non-empty selection.
            OpenFamilyCommand = new RelayCommandWithRS(ExecuteOpenCommand, IsFamilySelected);
            ModifyFamiliesCommand = new RelayCommandWithRS(ExecuteModifyFamiliesCommand,
                (args) => !CollectionUtils.IsEmptyIList(Selected));
            AddFamiliesToModificationCommand = new RelayCommandWithRS(ExecuteAddFamiliesToModificationCommand,
                (args) => !CollectionUtils.IsEmptyIList(Selected));

            SubscribeEvents();

            _selectedFamilyViewModel = selectedFamilyViewModel;

            _libraryManager = libraryManager;
            this._actionDropHandler = actionDropHandler;
            // The drop action ignores the dropped document and data. It only triggers the selected
            // family view model's load, the same work OnDragDrop does.
            _actionDropHandler.SetDropAction((doc, data) =>
            {
                if (_selectedFamilyViewModel != null)
                {
                    _selectedFamilyViewModel.ExecuteLoadCommand(null);
                }
            });

            ViewLayoutManager = viewLayoutManager;
            // Gives the manager a back reference, so SetViewType calls can work against this view
            // model's sizes and zoom values.
            ViewLayoutManager.ViewLayoutVM = this;

        }

        private void SubscribeEvents()
        {
            // Every handler stays subscribed for the life of the aggregator; nothing here
            // unsubscribes.
            _eventAggregator.GetEvent<FamilyCollectionChangedEvent>().Subscribe(ChangeFamilies);
            _eventAggregator.GetEvent<FamiliesLibraryLoadingStartedEvent>().Subscribe(FamiliesLibraryLoadingStarted);
            _eventAggregator.GetEvent<FamilyLoadingStartedEvent>().Subscribe(FamilyLoadingStarted);
            _eventAggregator.GetEvent<FamilyLoadingFinishedEvent>().Subscribe(FamilyLoadingFinished);

            _eventAggregator.GetEvent<GetAllFamiliesTagsEvent>().Subscribe(GetAllFamiliesTags);
        }

        /// <summary>
        /// Reloads the full tag list, which itself publishes FilteredTagListEvent, and then tells
        /// listeners that the family chosen for tagging changed.
        /// </summary>
        public void SelectedChangedInTagging()
        {
            GetAllFamiliesTags();
            _eventAggregator.GetEvent<SelectedFamilyForTagsChanged>().Publish();
        }

        private void FamiliesLibraryLoadingStarted()
        {
            IsLoading = true;
        }

        /// <summary>
        /// Unlike library loading, loading a single family also clears the selection, which
        /// publishes a null selection through the Selected setter.
        /// </summary>
        private void FamilyLoadingStarted()
        {
            IsLoading = true;
            Selected = null;
        }

        private void FamilyLoadingFinished()
        {
            IsLoading = false;
        }

        public bool IsSystemFamilies
        {
            get { return _isSystemFamilies; }
            // Setting this directly raises no change notification; ChangeFamilies raises it by
            // hand after updating the field.
            set { _isSystemFamilies = value; }
        }

        /// <summary>
        /// Replaces the shown families and flags whether any of them is a system family. An empty
        /// sequence sets the flag to false; a null sequence throws at Any.
        /// </summary>
        private void ChangeFamilies(IEnumerable<oFamily> families)
        {
            FilteredFamilies = families;

            if (families.Any(x => x.SystemFamily))
                _isSystemFamilies = true;
            else
                _isSystemFamilies = false;

            OnPropertyChanged("IsSystemFamilies");
        }

        /// <summary>
        /// Adds families of <paramref name="families"/> that are not in the filtered Families list 
        /// to the <see cref="FilteredFamilies" />. 
        /// If there are no pressed tags then just copies the given <paramref name="families"/> collection
        /// to the <see cref="FilteredFamilies" /> collection. 
        /// </summary>
        /// <param name="families"></param>
        /// <param name="pressedTagsCount"> The count of pressed tags. </param>
        public void AddFamilyToFilteredFamilies(IEnumerable<oFamily> families, int pressedTagsCount)
        {
            //If there is at most one tag pressed
            //then there is no second collection of objects
            //which could be added if they are not already in the collection
            //and we adding only one collection
            if (pressedTagsCount <= 1)
            {
                // Clears first, then assigns the new sequence, so bound views receive an empty
                // list before the new families.
                EmptyFilteredFamilies();
                ChangeFamilies(families);

                return;
            }

            //Create a copy of the current collection
            var currentFamilies = FilteredFamilies.ToList();

            //Loop through every object in the collection of families 
            //And if the object from <paramref name="families"/> is not in the
            //<see cref="FilteredFamilies" /> then add it to the copy collection
            foreach (var family in families)
            {
                // Membership is tested against the old FilteredFamilies using oFamily's equality,
                // and new items are appended after the existing ones in their given order. For
                // example, with current [A, B], families [B, C] and two tags, the result is [A, B,
                // C].
                if (!FilteredFamilies.Contains(family))
                {
                    currentFamilies.Add(family);
                }
            }

            ChangeFamilies(currentFamilies);
        }

        private void EmptyFilteredFamilies()
        {
            FilteredFamilies = Enumerable.Empty<oFamily>();
        }

        #region Execute Commands from menu

        /// <summary>
        /// The mapping from command to layout is: this one to ExtraLarge (90), Thumbnails to Medium
        /// (70), MediumThumbnails to Large (50) and Details to SmallThumbnail (40), matching the
        /// CanExecute checks above.
        /// </summary>
        public void ExecuteLargeThumbnailsViewCommand(object parameter)
        {
            SetViewType(ViewLayout.ExtraLarge);
        }

        public void ExecuteThumbnailsViewCommand(object parameter)
        {
            SetViewType(ViewLayout.Medium);
        }

        public void ExecuteMediumThumbnailsViewCommand(object parameter)
        {
            SetViewType(ViewLayout.Large);
        }

        public void ExecuteDetailsViewCommand(object parameter)
        {
            SetViewType(ViewLayout.SmallThumbnail);
        }

        public bool IsFamilySelected(object parameter)
        {
            return !CollectionUtils.IsEmptyIList(Selected) && Selected.Count == 1;
        }

        public void ExecuteOpenCommand(object parameter)
        {
            // Indexes the first item without a check and relies on IsFamilySelected having enabled
            // the command for exactly one selection.
            _eventAggregator.GetEvent<OpenFamilyEvent>().Publish(Selected[0]);
        }

        public void ExecuteModifyFamiliesCommand(object parameter)
        {
            // Publishes the live Selected collection itself, not a copy, then reports the command
            // to analytics.
            _eventAggregator.GetEvent<ModifyFamiliesChangedEvent>().Publish(Selected);

            Ga4Helper.SendSuccessEventToGa("FamilyListModifyFamiliesCmd", "None");
        }

        public void ExecuteAddFamiliesToModificationCommand(object parameter)
        {
            _eventAggregator.GetEvent<AddFamiliesToExistingJobChangedEvent>().Publish(Selected);

            Ga4Helper.SendSuccessEventToGa("FamilyListAddFamiliesToModificationCmd", "None");
        }


        public void GetAllFamiliesTags()
        {
            // The FilteredTagListEvent carries no payload, so subscribers are expected to read
            // AllFamiliesTags after it fires. The assignment must therefore come first.
            AllFamiliesTags = _libraryManager.GetAllFamiliesTags();

            _eventAggregator.GetEvent<FilteredTagListEvent>().Publish();
        }

        public void GetAllFilteredFamiliesTags()
        {
            // Same as GetAllFamiliesTags, but limited to tags of the currently filtered families.
            AllFamiliesTags = _libraryManager.GetAllFilteredFamiliesTags(FilteredFamilies);

            _eventAggregator.GetEvent<FilteredTagListEvent>().Publish();
        }
        #endregion

        /// <summary>
        /// Marks the event handled only when a load actually ran. Without a SelectedFamilyViewModel
        /// the event keeps routing to other handlers.
        /// </summary>
        public void OnDragDrop(MouseEventArgs e)
        {
            if (_selectedFamilyViewModel != null)
            {
                _selectedFamilyViewModel.ExecuteLoadCommand(null);
                e.Handled = true;
            }
        }

        #region ViewLayoutManager
        /// <summary>
        /// Returns the field itself, so a change made through this property also changes which
        /// layout commands are enabled.
        /// </summary>
        public Dictionary<ViewLayout, int> ViewLayoutSize
        {
            get
            {
                return _viewLayoutSize;
            }
        }

        /// <summary>
        /// Changing this does not by itself re-query the layout commands' CanExecute.
        /// </summary>
        public int ZoomValueWidth
        {
            get
            {
                return _zoomValueWidth;
            }
            set
            {
                SetProperty(ref _zoomValueWidth, value);
            }
        }

        public int ZoomValueHeight
        {
            get
            {
                return _zoomValueHeight;
            }
            set
            {
                SetProperty(ref _zoomValueHeight, value);
            }
        }

        #endregion
    }
}

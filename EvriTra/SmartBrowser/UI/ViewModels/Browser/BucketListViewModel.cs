/*
 * Acts as the view model for a browser list view. It offers three layout commands, zoom width and
 * height, and an Open method that switches the main window to its family view. Each layout command
 * calls ViewLayoutManager.SetViewType, and the constructor hands this instance to that manager as
 * its ViewLayoutVM, so layout, zoom and the commands' enabled state all meet here. The main,
 * filter, favorites and options view models come in through the constructor and are read by the
 * properties below.
 */
using EvriTra.CommonControls.UI;
using EvriTra.CommonControls.UI.ViewLayoutManagement;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;
using System.Collections.Generic;
using System.Windows;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    public class BucketListViewModel : IMainControlViewModel,IViewLayoutViewModel
    {
        /// <summary>
        /// Starts in Thumbnails layout; the layout command checks compare against this field.
        /// </summary>
        private ViewLayout _viewType = ViewLayout.Thumbnails;
        
        public ViewLayout ViewType
        {
            get => _viewType;
            set => SetProperty(ref _viewType, value);
        }
        /// <summary>
        /// Does not set ViewType itself; the requested layout goes to the layout manager, which
        /// holds this instance as ViewLayoutVM.
        /// </summary>
        private void SetViewType(ViewLayout viewType)
        {
            ViewLayoutManager.SetViewType(viewType);
        }
        private IEventAggregator _eventAggregator;
        private bool _isLoading;
        private string _startExperienceText;
        private string _startBrandText;
        /// <summary>
        /// if IsLoading true -> Smart Browser is loading
        /// False -> Done loading
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                // Raises change notification on every set, even when the value is unchanged.
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }
        public string StartExperienceText
        {
            get
            {
                // Rebuilt on each read from the localized format string, filled with the product
                // name for the main view model's current browser type.
                return string.Format(SmartBrowserMui.GetString("labelToStartYourSmartBrowserExperience", ""), MainViewModel.GetProductName(MainViewModel.BrowserType)); 
            }
            set => SetProperty(ref _startExperienceText, value);
        }

        public string StartBrandText
        {
            get => string.Format(SmartBrowserMui.GetString("labelToStartYourSmartBrowserExperience", ""), MainViewModel.GetProductName(MainViewModel.BrowserType)); 
            set => SetProperty(ref _startBrandText, value);
        }




        /// <summary>
        /// Preset zoom width for each layout; the three command checks compare ZoomValueWidth
        /// against these numbers.
        /// </summary>
        private Dictionary<ViewLayout, int> _viewLayoutSize = new Dictionary<ViewLayout, int>() { { ViewLayout.Thumbnails, 90 }, { ViewLayout.MediumThumbnails, 50 }, { ViewLayout.Details, 40 } };
        /// <summary>
        /// Starts at 80, which matches none of the presets, so all three layout commands are
        /// enabled at first.
        /// </summary>
        private int _zoomValueWidth = 80;
        private SmartBrowserMainViewModel _mainViewModel;
        private int _zoomValueHeight = 80;
        public RelayCommandWithRS DetailsViewCommand { get; private set; }


        public RelayCommandWithRS ThumbnailsViewCommand { get; private set; }


        public RelayCommandWithRS MediumThumbnailsViewCommand { get; private set; }
        private BucketFilter _bucketFilter;
        private FavoritesViewModel _favoritesVm;
        private OptionsMainViewModel _optionsMainVm;

        public SmartBrowserMainViewModel MainViewModel { get => _mainViewModel; set => SetProperty(ref _mainViewModel, value); }
        public BucketFilter BucketFilter { get => _bucketFilter; set => SetProperty(ref _bucketFilter, value); }
        public FavoritesViewModel FavoritesVm
        {
            get => _favoritesVm;
            set => SetProperty(ref _favoritesVm, value);
        }
        public OptionsMainViewModel OptionsMainVm { get => _optionsMainVm; set => SetProperty(ref _optionsMainVm, value); }


        /// <summary>
        /// Both properties read OptionsMainVm, so it must be set before they are read; for any
        /// browser type exactly one of the two is true.
        /// </summary>
        public bool IsSmartBrowser => OptionsMainVm.BrowserType != SmartBrowserType.LibraryManager;
        public bool IsLibraryManager => OptionsMainVm.BrowserType == SmartBrowserType.LibraryManager;

        public IViewLayoutManager ViewLayoutManager { get; set; }

        public BucketListViewModel(SmartBrowserMainViewModel mainViewModel,
            IEventAggregator eventAggregator, BucketFilter bucketFilter, FavoritesViewModel favoritesVm
            , OptionsMainViewModel optionsMainVm, IViewLayoutManager viewLayoutManager)
        {
            // Fields are assigned directly rather than through the properties, so no change
            // notifications are raised during construction.
            _mainViewModel = mainViewModel;
            _eventAggregator = eventAggregator;
            _bucketFilter = bucketFilter;
            _favoritesVm = favoritesVm;
            _optionsMainVm = optionsMainVm;
            // A layout command is disabled only when its layout is current and ZoomValueWidth
            // equals its preset. For example, in Thumbnails with width 90, ThumbnailsViewCommand
            // is off; with width 80 it stays on, so the preset can be restored.
            DetailsViewCommand = new RelayCommandWithRS(ExecuteDetailsViewCommand, args => { return _viewType != ViewLayout.Details || _viewLayoutSize[ViewLayout.Details] != ZoomValueWidth; });
            ThumbnailsViewCommand = new RelayCommandWithRS(ExecuteThumbnailsViewCommand, args => { return _viewType != ViewLayout.Thumbnails || _viewLayoutSize[ViewLayout.Thumbnails] != ZoomValueWidth; });
            MediumThumbnailsViewCommand = new RelayCommandWithRS(ExecuteMediumThumbnailsViewCommand, args => { return _viewType != ViewLayout.MediumThumbnails || _viewLayoutSize[ViewLayout.MediumThumbnails] != ZoomValueWidth; });
            ViewLayoutManager = viewLayoutManager;
            // Links the manager back to this instance, which needs ViewLayoutManager assigned on
            // the line before.
            ViewLayoutManager.ViewLayoutVM = this;

        }
        public void Open()
        {
            // Clears the search phrase and turns on family view. Then it puts the families list in
            // the main area, the selected family below and the families tree in the left panel,
            // and calls CanModifyFamily only after the panels are set.
            MainViewModel.SearchPhrase = "";
            MainViewModel.IsFamilyView = true;
            MainViewModel.MainControlVm = MainViewModel.FamiliesListVM;
            MainViewModel.DownControlVm = MainViewModel.SelectedFamilyVM;
           MainViewModel.LeftPanelVm =  MainViewModel.FamiliesTreeViewVM;
           MainViewModel.CanModifyFamily();
        }

        // ThumbnailsView command
        public void ExecuteThumbnailsViewCommand(object parameter)
        {
            SetViewType(ViewLayout.Thumbnails);
        }

        // MediumThumbnailsView command
        public void ExecuteMediumThumbnailsViewCommand(object parameter)
        {
            SetViewType(ViewLayout.MediumThumbnails);
        }

        // DetailsView command
        public void ExecuteDetailsViewCommand(object parameter)
        {
            SetViewType(ViewLayout.Details);
        }

        // View Layout properties
        public Dictionary<ViewLayout, int> ViewLayoutSize
        {
            get
            {
                // Returns the live dictionary, so changes made through it also change the presets
                // the command checks use.
                return _viewLayoutSize;
            }
        }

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
            get => _zoomValueHeight;
            set => SetProperty(ref _zoomValueHeight, value);
        }
    }
}

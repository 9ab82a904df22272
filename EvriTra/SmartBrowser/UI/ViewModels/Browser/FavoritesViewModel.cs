using EvriTra.CommonControls.UI.DialogService;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.DAL.BucketGroupSelector;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;
using System.Windows;
using System.Collections.Generic;
using EvriTra.Common.Events.ExternalApplication;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// FavoritesViewModel
    /// </summary>
    public class FavoritesViewModel : ViewModelBase
    {
        // Serves to configure the ViewModel logic for cloud files type.
        private bool _selectedItemTypeCloud;

        /// <summary>
        /// Represents the available message box dialogs.
        /// </summary>
        private IMessageDialogService _messageDialogService;

        /// <summary>
        /// Represents the bucket id.
        /// </summary>
        private string _bucketId;

        /// <summary>
        /// Indicates whether the view model is favorite or not favorite.
        /// </summary>
        private bool _isFavorite;

        /// <summary>
        /// Represents the bucket selector.
        /// </summary>
        private BucketSelector _bucketSelector;

        /// <summary>
        /// Represents the aggregator to manage IPubSub events.
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Indicates if the selected item is cloud.
        /// </summary>
        public bool SelectedItemTypeCloud
        {
            get { return _selectedItemTypeCloud; }
            set
            {
                SetProperty(ref _selectedItemTypeCloud, value);

            }
        }

        /// <summary>
        /// Represents the available message box dialogs.
        /// </summary>
        public IMessageDialogService MessageDialogService
        {
            get
            {
                return _messageDialogService;
            }

            set
            {
                _messageDialogService = value;
            }
        }

        /// <summary>
        /// Represents the bucket id.
        /// </summary>
        public string BucketId
        {
            get
            {
                return _bucketId;
            }

            set
            {
                SetProperty(ref _bucketId, value);
            }
        }

        /// <summary>
        /// Indicates whether the view model is favorite or not favorite.
        /// </summary>
        public bool IsFavorite
        {
            get
            {
                return _isFavorite;
            }

            set
            {
                SetProperty(ref _isFavorite, value);
            }
        }

        /// <summary>
        /// Command that performs the add favorite actionse.
        /// </summary>
        public RelayCommand AddFavoriteCommand { get; private set; }

        /// <summary>
        /// Command that performs the remove favorite actions.
        /// </summary>
        public RelayCommand RemoveFavoriteCommand { get; private set; }

        /// <summary>
        /// Holds the last favourites list the server returned. It is replaced after each successful
        /// call and emptied on logout, so it is never merged locally.
        /// </summary>
        private List<string> _favorites = new List<string>();

        private FavoritesClient _favoritesClient = new FavoritesClient();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="eventAggregator">Represents the aggregator to manage IPubSub events.</param>
        /// <param name="bucketSelector">Represents the bucket selector.</param>
        /// <param name="messageDialogService">Represents the available message box dialogs.</param>
        public FavoritesViewModel(IEventAggregator eventAggregator, BucketSelector bucketSelector, IMessageDialogService messageDialogService)
        {
            this._eventAggregator = eventAggregator;
            this._bucketSelector = bucketSelector;
            this._messageDialogService = messageDialogService;

			// Neither command has a can-execute check, so each handler decides for itself whether
			// the action applies.
			this.AddFavoriteCommand = new RelayCommand(ExecuteAddFavoriteCommand);
            this.RemoveFavoriteCommand = new RelayCommand(ExecuteRemoveFavoriteCommand);

            // Favourites are loaded only on login. Until a login event arrives, the list stays
            // empty and every bucket shows as not favourite.
            _eventAggregator.GetEvent<OnLoginEvent<User>>().Subscribe(OnLogin);
            _eventAggregator.GetEvent<OnLogoutEvent>().Subscribe(OnLogout);
        }

        /// <summary>
        /// Performs the add favorite action.
        /// </summary>
        /// <param name="obj"></param>
        private void ExecuteAddFavoriteCommand(object obj)
        {
            // Only cloud items can be added. Other selections get a dialog instead of a server
            // call.
            if(_selectedItemTypeCloud)
            {
                var response = _favoritesClient.Add(_bucketId);
                // On failure the previous list and IsFavorite stay as they were, and no message is
                // shown.
                if(response.success)
                {
                    _favorites = response.data;
                    RefreshIsFavorite();
                }
            }
            else
            {
                _messageDialogService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("messageOnlyCloudLibraryCanBeAddedToFavorites"), MessageDialogResult.Ok);
            }
        }

        /// <summary>
        /// Performs the remove favorite action.
        /// </summary>
        /// <param name="obj"></param>
        private void ExecuteRemoveFavoriteCommand(object obj)
        {
            // Remove does not check the item type, unlike add.
            var response = _favoritesClient.Remove(_bucketId);
            if(response.success)
            {
                _favorites = response.data;
                // In the favourites view the removed bucket would stay listed. Clearing the
                // selection and asking for a list refresh keeps the view in step.
                if (_bucketSelector.IsView("favorites"))
                {
                    BucketId = null;
                    _eventAggregator.GetEvent<RefreshBucketListEvent<bool>>().Publish(false);
                }
                
                // Runs after BucketId may have been cleared, so the refresh tests the new value,
                // not the removed id.
                RefreshIsFavorite();
            }
        }

        /// <summary>
        /// Sets the id and recomputes the flag together, so IsFavorite always matches the current
        /// bucket.
        /// </summary>
        public void SetBucketId(string bucketId)
        {
            BucketId = bucketId;
            RefreshIsFavorite();
        }

        private void RefreshIsFavorite()
        {
            // An exact, case-sensitive string match. A null id matches only if the list holds a
            // null entry.
            IsFavorite = _favorites.IndexOf(_bucketId) > -1;
        }

        private void OnLogin(User user)
        {
            // Not awaited. If the call fails, the list from before the login remains in use.
            var response = _favoritesClient.Get();
            if(response.success)
            {
                _favorites = response.data;
            }
        }

        private void OnLogout()
        {
            // Clears the list in place. IsFavorite is not recomputed here, so it keeps its last
            // value until the next refresh.
            _favorites.Clear();
        }
    }
}

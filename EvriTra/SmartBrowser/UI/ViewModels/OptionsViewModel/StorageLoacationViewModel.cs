/*
 * Represents one storage group, a name plus its library locations, in the options view. It tells
 * the view whether to expand the group and which of three icons to show. The icon is chosen by
 * comparing the name with the localized Local, Network and Cloud strings.
 */
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.Wpf.Extensions.Base;
using System.Collections.Generic;
using System.Linq;
using System.Windows;



namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class StorageLoacationViewModel : ViewModelBase
    {
        private string _storageLocName;
        private List<LibraryLocation> _libraryLocations;
        private bool _isExpanded;
        public StorageLoacationViewModel(string storageLocName, List<LibraryLocation> libraryLocations)
        {
            _storageLocName = storageLocName;
            _libraryLocations = libraryLocations;
        }

        public string StorageLocName { get => _storageLocName; set => SetProperty(ref _storageLocName, value); }
        public List<LibraryLocation> LibraryLocations { get => _libraryLocations; set => SetProperty(ref _libraryLocations, value); }
        /// <summary>
        /// Reading this property stores true whenever any location is selected, so a group with a
        /// selection always shows expanded. LibraryLocations must not be null when it is read.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                if (_libraryLocations.Any(x => x.IsSelected))
                    _isExpanded = true;
                return _isExpanded;
            }
            set => SetProperty(ref _isExpanded, value);
        }


        public Visibility LocalIconVisibility
        {
            get
            {
                // Hidden keeps the icon's space in the layout; a name that matches none of the
                // three strings shows no icon.
                if (StorageLocName == SmartBrowserMui.GetString("Local", "Local"))
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        public Visibility NetworkIconVisibility
        {
            get
            {
                if (StorageLocName == SmartBrowserMui.GetString("Network", "Network"))
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        public Visibility CloudIconVisibility
        {
            get
            {
                if (StorageLocName == SmartBrowserMui.GetString("Cloud", "Cloud"))
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }
    }
}

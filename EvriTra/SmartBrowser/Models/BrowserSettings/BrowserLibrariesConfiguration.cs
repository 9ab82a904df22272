/*
 * Holds the browser's library settings: flags for 3D DWF creation, thumbnail updates and backup
 * deletion, the list of available library locations, and the ID of the active one. ActiveLibrary
 * resolves that ID against the list and falls back to the first library when no ID is set.
 * BrowserLibraryLocation records only which kind of browser library is meant.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriTra.SmartBrowser.Models.BrowserSettings
{

    public class BrowserLibrariesConfiguration
    {
        public Guid ID { get; set; }
        public bool Create3DDwf { get; set; }
        public bool StartSmartBrowserOnStartUp;
        public bool UpdateThumbnailsOnSynchronization { get; set; }
        public bool Create3DDwfOnSynchronization { get; set; }
        public bool DeleteBackupsOnSynchronization { get; set; }
        public string ActiveLibraryID { get; set; }
        public List<LibraryLocation> AvailableLibraries
        {
            get
            {
                // A null list, for example one passed to the setter, is replaced with an empty one
                // on read, so callers never get null here.
                if (_availableLibraries == null)
                {
                    _availableLibraries = new List<LibraryLocation>();
                }
                return _availableLibraries;
            }
            set { _availableLibraries = value; }
        }
        private List<LibraryLocation> _availableLibraries = new List<LibraryLocation>();

        public BrowserLibrariesConfiguration()
        {
            ID = Guid.NewGuid();
        }
        public LibraryLocation ActiveLibrary()
        {
            // With no ID set, the first library's ID is stored as the active one. On an empty list
            // the ID stays null and the method returns null.
            if (string.IsNullOrWhiteSpace(ActiveLibraryID))
                ActiveLibraryID = AvailableLibraries?.FirstOrDefault()?.ID;
            return AvailableLibraries?.Find(x => x.ID == ActiveLibraryID);
        }
    }
    public class BrowserLibraryLocation
    {
        public BrowserLibraryType BrowserLibraryType { get; set; }

        public BrowserLibraryLocation() { }
        public BrowserLibraryLocation(BrowserLibraryType browserLibraryType)
        {
            this.BrowserLibraryType =browserLibraryType;
        }
    }
}

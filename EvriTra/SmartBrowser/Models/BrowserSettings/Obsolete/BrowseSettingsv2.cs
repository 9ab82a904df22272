/*
 * An older form of the library settings, kept in the Obsolete namespace. It holds 3D DWF flags, a
 * list of FamiliesLibraryLocation entries and the active library ID. ActiveLibrary resolves that
 * ID the same way BrowserLibrariesConfiguration does, taking the first library when no ID is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete
{
    public class BrowseSettingsv2
    {
        public Guid ID { get; set; }
        public bool Create3DDwf { get; set; }
        public bool Create3DDwfOnSynchronization { get; set; }
        public bool DeleteBackupsOnSynchronization { get; set; }
        
        public string ActiveLibraryID
        {
            get {
                // A blank or null ID reads back as an empty string, so this getter never returns
                // null.
                if (string.IsNullOrWhiteSpace(_activeLibraryID))
                    _activeLibraryID = "";
                return _activeLibraryID;
            }
            set => _activeLibraryID = value; }
        private string _activeLibraryID;
        public List<FamiliesLibraryLocation> AvailableLibraries 
        {
            get 
            {
                if (_availableLibraries == null)
                {
                    _availableLibraries = new List<FamiliesLibraryLocation>();
                }
                return _availableLibraries; 
            } 
            set { _availableLibraries = value; } 
        }
        private List<FamiliesLibraryLocation> _availableLibraries = new List<FamiliesLibraryLocation>();
      
        public BrowseSettingsv2()
        {
            ID = Guid.NewGuid();
        }
        public FamiliesLibraryLocation ActiveLibrary()
        {
            // On an empty list the null ID reads back as an empty string. Find then matches only a
            // library whose ID is empty, so the result is normally null.
            if (string.IsNullOrWhiteSpace(ActiveLibraryID))
                ActiveLibraryID = AvailableLibraries?.FirstOrDefault()?.ID;
            return AvailableLibraries?.Find(x => x.ID == ActiveLibraryID);
        }


    }
}

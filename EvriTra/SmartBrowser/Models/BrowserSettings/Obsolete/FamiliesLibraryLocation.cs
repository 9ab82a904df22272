/*
 * An older library location record: an XML storage file, the folders holding its families and
 * extra files, and a generated string ID. The name and directory are derived from the storage path
 * and marked XmlIgnore, so only the path, the ID and the folder lists are serialized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete
{
    public class FamiliesLibraryLocation
    {
        public string ID {get ; set;}
        public string StorageLocation { get; set; }
        
        [XmlIgnore]
        public string StorageName
        {
            get
            {
                // There is no guard here, so a null path gives null, and C:\Libs\Doors.xml gives
                // Doors.
                return Path.GetFileNameWithoutExtension(StorageLocation);
            }
        }

        [XmlIgnore]
        public string StorageDirectory 
        {
            get
            {
                return Path.GetDirectoryName(StorageLocation);
            }
        }
        public List<string> FamiliesLocations {get
				{
                // A null list, for example one passed to the setter, is replaced with an empty one
                // on read.
                if (_familiesLocations == null)
				{
                    _familiesLocations = new List<string>();
				}
                return _familiesLocations; 
				}
                set { _familiesLocations = value; }
        }
        public List<string> ExtraFilesLocation
        {
            get
            {
                if (_extraFilesLocation == null)
                {
                    _extraFilesLocation = new List<string>();
                }
                return _extraFilesLocation;
            }
            set { _extraFilesLocation = value; }
        }

        private List<string> _familiesLocations = new List<string>();
        private List<string> _extraFilesLocation = new List<string>();
        

        public FamiliesLibraryLocation() 
        {
            // Each new record gets a fresh GUID as its ID. XmlSerializer calls this constructor
            // first, then overwrites the ID with the stored one.
            ID = Guid.NewGuid().ToString();
        }
        public FamiliesLibraryLocation(string storageLocation) : this()
        {
            StorageLocation=storageLocation;
        }
    }
}

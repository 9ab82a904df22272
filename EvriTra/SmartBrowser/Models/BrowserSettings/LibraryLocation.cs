/*
 * Describes one family library: where it is stored, the folders that hold its families and extra
 * files, and catalogue details such as company, author, size and dates, most of which raise change
 * notifications through SetProperty. Several values are derived lazily from StorageLocation.
 * StorageType guesses File or Cloud, StorageName takes the file name or the URL's last part and
 * caches it, and StorageDirectory and OriginalStorageLocation build paths from those values. The
 * path lookups sit in empty catch blocks, so a location that makes them throw yields an empty
 * string instead of an exception.
 */
using EvriTra.Utilities;
using EvriTra.Utilities.WebUtils;
using EvriTra.Wpf.Extensions.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace EvriTra.SmartBrowser.Models.BrowserSettings
{
    public class LibraryLocation : BindableBase
    {
        private string _image;
        private string _companyName;
        private string _personCreated;
        private string _description;
        private string _notes;
        private string _workspaceId;
        private int _numbOfElements;
        private long _size;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private LibraryStorageType _storageType;
        private string _storageName;
        [XmlIgnore]
        private bool _isPublic;
        [XmlIgnore]
        private bool _isSelected;
        [XmlIgnore]
        private LibraryStatus _librarySynchronizationStatus;

        public string ID {get; set;}
        public string StorageLocation { get; set; }
        public List<string> FamiliesLocations
        {
            // Like the other list getters here, it swaps null for an empty list, so callers can
            // add to the result directly.
            get
            {
                if (_familiesLocations == null)
                {
                    _familiesLocations = new List<string>();
                }
                return _familiesLocations;
            }
            set { _familiesLocations = value; }
        }
        public string Image { get => _image; set => SetProperty(ref _image, value); }
        public string CompanyName { get => _companyName; set => SetProperty(ref _companyName, value); }
        public string PersonCreated { get => _personCreated; set => SetProperty(ref _personCreated, value); }
        public string Description { get => _description; set => SetProperty(ref _description, value); }
        public string Notes { get => _notes; set => SetProperty(ref _notes, value); }
        public string WorkspaceId { get => _workspaceId; set => SetProperty(ref _workspaceId, value); }
        public int NumbOfElements { get => _numbOfElements; set => SetProperty(ref _numbOfElements, value); }
        public long Size { get => _size; set => SetProperty(ref _size, value); } //size in bytes

        public DateTime CreatedAt { get => _createdAt; set => SetProperty(ref _createdAt, value); }
        public DateTime UpdatedAt { get => _updatedAt; set => SetProperty(ref _updatedAt, value); }

        public string FileSizeTxt
        {
            get
            {
                // A size of zero shows as blank. From 1024 bytes up the size is shown in KB with
                // one decimal, so 1536 gives "1.5 KB" and 2097152 gives "2,048.0 KB". Below 1024
                // it is shown in bytes, so 512 gives "512 B".
                if (Size == 0)
                    return "";
                if (Size >= 1024)  // 1KB = 1024 bytes
                {
                    float fileSize = (float)Size / 1024; // Convert to KB
                    return $"{fileSize:n1} KB";
                }
                return Size.ToString() + " B";
            }

        }
        public LibraryStorageType StorageType
        {
            get
            {
                // A type is inferred only while none is set and a directory can be derived. An
                // existing folder gives File, and a valid URL in StorageLocation then overrides
                // that with Cloud. If neither test passes, the value stays None and both tests run
                // again on the next read.
                if (_storageType == LibraryStorageType.None && !string.IsNullOrEmpty(StorageDirectory))
                {
                    if (InputOutputUtilities.DirectoryExists(StorageDirectory))
                        _storageType = LibraryStorageType.File;
                    if (URLUtils.IsValidURL(StorageLocation))
                        _storageType = LibraryStorageType.Cloud;

                }
                return _storageType;
            }
            set { _storageType = value; }
        }

        public List<string> ExtraFilesLocations
        {
            get
            {
                if (_extraFilesLocations == null)
                {
                    _extraFilesLocations = new List<string>();
                }
                return _extraFilesLocations;
            }
            set { _extraFilesLocations = value; }
        }
        public string StorageName
        {
            get
            {
                try
                {
                    // A name that is already cached or set explicitly wins. Otherwise the name is
                    // derived and stored through the setter: the URL's last part for Cloud, or the
                    // file name without extension, so C:\Libs\Doors.xml gives Doors.
                    if (!string.IsNullOrEmpty(_storageName))
                        return _storageName;
                    if (!string.IsNullOrWhiteSpace(StorageLocation))
                    {
                        if (StorageType == LibraryStorageType.Cloud)
                        {
                            return StorageName = URLUtils.LastPart(StorageLocation);
                        }
                        return StorageName = Path.GetFileNameWithoutExtension(StorageLocation);

                    }
                }
                catch
                {
                }
                // Reached on a blank location or after an exception. The empty string counts as
                // unset in the first check, so derivation is tried again on the next read.
                return StorageName = "";
            }
            set { SetProperty(ref _storageName, value); }
        }


        [XmlIgnore]
        public string StorageDirectory
        {
            get
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(StorageLocation))
                    {
                        // This reads the field, not the StorageType property. Using the property
                        // here would loop, because its getter reads StorageDirectory.
                        if (_storageType == LibraryStorageType.Cloud)
                            return StorageLocation;
                        // For a file library this is the folder of the XML file, so
                        // C:\Libs\Doors.xml gives C:\Libs.
                        return Path.GetDirectoryName(StorageLocation);
                    }
                }
                catch
                {
                }
                return "";
            }
        }

        [XmlIgnore]
        public string OriginalStorageLocation
        {
            get 
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(StorageLocation))
                    {
                        if (_storageType == LibraryStorageType.Cloud)
                        {
                            // Looks for StorageName.xml in the first families folder. If that file
                            // is missing, it falls back to the first extra-files folder without
                            // checking that file exists. An empty list yields a path that starts
                            // with a backslash, because FirstOrDefault returns null.
                            var originalStorageLocationFile = FamiliesLocations.FirstOrDefault() + "\\" + StorageName + ".xml";
                            originalStorageLocationFile = InputOutputUtilities.FileExists(originalStorageLocationFile) ? originalStorageLocationFile
                                                      : ExtraFilesLocations.FirstOrDefault() + "\\" + StorageName + ".xml";
                            return originalStorageLocationFile;
                        }
                        // A library that is not in the cloud has no separate original location.
                        return string.Empty;
                    }
                }
                catch
                {
                }
                return "";
            }
            set
            {
                // The assigned value is discarded. Assigning only tells bindings to read the
                // computed path again.
                OnPropertyChanged("OriginalStorageLocation");
            }
        }
        public bool IsPublic { get => _isPublic; set => SetProperty(ref _isPublic, value); }
        


        private List<string> _familiesLocations = new List<string>();
        private List<string> _extraFilesLocations = new List<string>();


        public LibraryLocation()
        {
            ID = Guid.NewGuid().ToString();
        }
        public LibraryLocation(string storageLocation) : this()
        {
            StorageLocation = storageLocation;
        }

        [XmlIgnore]
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

        [XmlIgnore]
        public LibraryStatus LibrarySynchronizationStatus { get => _librarySynchronizationStatus; set => SetProperty(ref _librarySynchronizationStatus, value); }
        [XmlIgnore]
        public Visibility PathVisibility { get => StorageType == LibraryStorageType.Cloud ? Visibility.Collapsed : Visibility.Visible; }

        /// <summary>
        /// Returns the backing field, so the result is null until StorageName has been read or set.
        /// </summary>
        public override string ToString() => _storageName;
    }
}

/*
 * Wraps one family library location and its repository for the browser. LoadRepository reads the
 * library into Lib under a temporary read-only mode and records the storage file's write time.
 * Load can reload first and then flags families as New or Updated from their dates.
 * WasFileModified compares the stored write time with the file's current one. Load(false) works
 * from whatever Lib already holds, so unless Lib was set from outside, an earlier call with true
 * is needed before anything is returned.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using EvriTra.Repository;
using EvriTra.Repository.Repositories;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.FileUtils;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels
{
    public class LibraryRepositoryViewModel
    {
        /// <summary>
        /// Write time of the storage file taken at the last LoadRepository; it is DateTime.MinValue
        /// until then, which WasFileModified treats as not yet recorded.
        /// </summary>
        private DateTime _lastWriteTimeDate;

        private IRepository<Families> _repository;

        public IRepository<Families> Repository
        {
            get { return _repository; }
            set { _repository = value; }
        }

        public LibraryLocation LibLocation { get; set; }

        public string Name
        {
            get { return LibLocation.StorageName; }
        }

        public string CompanyName
        {
            get { return LibLocation.CompanyName; }
        }

        public string Description
        {
            get { return LibLocation.Description; }
        }

        public int NumbOfElements
        {
            get { return LibLocation.NumbOfElements; }
        }

        public Int64 Size
        {
            get { return LibLocation.Size; }
        }

        public string Image
        {
            get { return LibLocation.Image; }
        }

        /// <summary>
        /// Unlike the other pass-through properties, this one also writes back to the shared
        /// LibraryLocation.
        /// </summary>
        public string FullName
        {
            get { return LibLocation.StorageLocation; }
            set { LibLocation.StorageLocation = value; }
        }

        private Families _lib;
        public Families Lib
        {
            get { return _lib; }
            set { _lib = value; }
        }

        public LibraryRepositoryViewModel(LibraryLocation libLocation, IRepository<Families> repository)
        {
            LibLocation = libLocation;
            _repository = repository;
        }

        /// <summary>
        /// Load repository for current library.
        /// </summary>
        private void LoadRepository()
        {
            // Recorded before the null check, so the write time is tracked even when there is no
            // repository to read.
            _lastWriteTimeDate = FileInfoUtils.GetLastWriteTime(LibLocation.StorageLocation);

            if (_repository == null)
                return;

            // The current access mode is saved so the load can run read-only and the earlier mode
            // can be put back afterwards.
            AccessType access = _repository.GetAccessMode();
            _repository.SetAccessMode(AccessType.ReadOnly);

            Lib = _repository.Load();

            _repository.SetAccessMode(access);
        }

        /// <summary>
        /// Load List of families for current library.
        /// </summary>
        /// <param name="withProgress"></param>
        /// <returns></returns>
        public List<oFamily> Load(bool withProgress)
        {
            // Without progress the cached Lib is reused as it is, and only the status pass runs
            // again.
            if (withProgress)
            {
                LoadRepository();
            }
            GetFamilyStatus(Lib);
            // Returns a new list, so adding or removing items does not change Lib.Family; a null
            // library or a null family collection gives an empty list.
            return Lib?.Family?.Select(x => x).ToList() ?? new List<oFamily>();
        }

        /// <summary>
        /// Compares the last modified date/time of a given file.
        /// </summary>
        /// <returns>Checks if the last modified time of a given file has changed.</returns>
        public bool WasFileModified()
        {
            try
            {
                var currentFileModifiedTime = FileInfoUtils.GetLastWriteTime(LibLocation.StorageLocation);
                // On the first check after construction without a load, the current time is stored
                // and the method reports no change.
                if (DateTime.Compare(_lastWriteTimeDate, DateTime.MinValue) == 0)
                    _lastWriteTimeDate = currentFileModifiedTime;

                // Any difference counts, earlier or later, so a file replaced by an older copy is
                // also reported as modified.
                return DateTime.Compare(_lastWriteTimeDate, currentFileModifiedTime) != 0;
            }
            catch
            {
                // A failure while reading the time is reported as unmodified.
                return false;
            }
        }

        /// <summary>
        /// Get status for Family if it was added/updated in a current library.
        /// </summary>
        /// <param name="library"></param>
        /// <remarks>
        /// Status -  2 Updated, 4 New
        /// </remarks>
        private void GetFamilyStatus(Families library)
        {
            // Statuses are only assigned when the library itself carries date information.
            if (library?.XmlInformation == null)
                return;

            DateTime dateTimeNow = DateTime.Now;
            DateTime libDateCreated = DateTime.MinValue;
            DateTime libDateModified = DateTime.MinValue;

            try
            {
                bool libCreatedTryParse = DateTime.TryParse(library.XmlInformation.DateCreated, out libDateCreated);
                bool libModifiedTryParse = DateTime.TryParse(library.XmlInformation.DateModified, out libDateModified);

                // The library and each family must fall inside this window of whole days before
                // now.
                int maxLastDays = 30;
                if (libCreatedTryParse && libModifiedTryParse)
                {
                    double totalDayLibModyfiedMin = (libDateModified - libDateCreated).TotalDays;
                    // The library must have been modified strictly after it was created, and
                    // within the last 30 days; otherwise no family is marked.
                    if (totalDayLibModyfiedMin > 0)
                    {
                        // .Days truncates, so a modification 30.9 days ago counts as 30 and
                        // passes.
                        int libDaysFromNow = (dateTimeNow - libDateModified).Days;
                        if (libDaysFromNow <= maxLastDays)
                        {
                            // Families that match neither rule keep whatever FamilyUpdateStatus
                            // they already had.
                            foreach (oFamily f in library.Family)
                            {
                                DateTime familyDateCreated = DateTime.MinValue;
                                DateTime.TryParse(f.DateCreated, out familyDateCreated);

                                DateTime familyDateModified = DateTime.MinValue;
                                DateTime.TryParse(f.DateModified, out familyDateModified);

                                // A family with only a modified date is treated as created at that
                                // time.
                                if(familyDateCreated == DateTime.MinValue && familyDateModified != DateTime.MinValue)
                                {
                                    familyDateCreated = familyDateModified;
                                }

                                // A modified date earlier than the created date is raised to it,
                                // so the New test below sees modified equal to created.
                                if(familyDateCreated > familyDateModified)
                                {
                                    familyDateModified = familyDateCreated;
                                }

                                if (familyDateCreated != DateTime.MinValue)
                                {
                                    int daysFamilyCreatedWithNow = (dateTimeNow - familyDateCreated).Days;

                                    if (daysFamilyCreatedWithNow <= maxLastDays)
                                    {
                                        // Because Days truncates toward zero, a creation time less
                                        // than a day in the future still passes this check.
                                        if (daysFamilyCreatedWithNow >= 0)
                                        {
                                            double totalDayFamilyCreatedMin = (familyDateCreated - libDateCreated).TotalDays;

                                            // Families created at or before the library's creation
                                            // are never New. Example: the library was created 100
                                            // days ago, and a non-system family was created 5 days
                                            // ago and not modified since. Its 5 days is within
                                            // 0..30, it was created after the library, and
                                            // modified minus created is 0, so it becomes New.
                                            if (totalDayFamilyCreatedMin > 0)
                                            {
                                                double totalDateFamilyCreatedMax =
                                                    (familyDateModified - familyDateCreated).TotalDays;

                                                if (totalDateFamilyCreatedMax <= 0 && !f.SystemFamily)
                                                {
                                                    f.FamilyUpdateStatus = LibraryStatus.New;
                                                    // A family marked New skips the Updated test.
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Reached by any family not marked New. Example: a family created
                                // 60 days ago and modified 3 days ago fails the creation window,
                                // but 3 days is inside the window and after the library's
                                // creation, so it becomes Updated.
                                if (familyDateModified != DateTime.MinValue)
                                {
                                    int daysFamilyModifiedWithNow = (dateTimeNow - familyDateModified).Days;

                                    if (daysFamilyModifiedWithNow <= maxLastDays)
                                    {
                                        // Uses TotalDays, so any modification time in the future
                                        // is excluded.
                                        if ((dateTimeNow - familyDateModified).TotalDays >= 0)
                                        {
                                            double totalDayFamilyModifiedWitCreated =
                                                (familyDateModified - libDateCreated).TotalDays;

                                            if (totalDayFamilyModifiedWitCreated > 0 && !f.SystemFamily)
                                            {
                                                f.FamilyUpdateStatus = LibraryStatus.Updated;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}

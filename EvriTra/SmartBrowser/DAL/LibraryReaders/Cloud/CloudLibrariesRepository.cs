/*
 * Presents library locations from a cloud reader as a BrowserLibrariesConfiguration through the
 * repository interface. Only Load does real work, and it needs SetCloudReader to be called first;
 * without a reader it returns a configuration with default AvailableLibraries. Delete and Save
 * always return false. The access mode is only stored and handed back.
 */
using EvriTra.Repository.Data.Factory;
using EvriTra.Repository.Repositories;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.DAL;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Utilities.WebUtils;


using EvriTra.SmartBrowser.DAL.Utilities;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud
{
    public class CloudLibrariesRepository<T> : IRepository<T> where T : BrowserLibrariesConfiguration
    {
        private CloudReader _cloudReader;
        /// <summary>
        /// Starts as ReadOnly until SetAccessMode changes it; nothing in this class reads it.
        /// </summary>
        private AccessType _accessMode = AccessType.ReadOnly;

        public CloudLibrariesRepository()
        {
        }

        /// <summary>
        /// Returns this so the reader can be set in the same expression as construction.
        /// </summary>
        public CloudLibrariesRepository<T> SetCloudReader(CloudReader cloudReader)
        {
            _cloudReader = cloudReader;
            return this;
        }
        public bool Delete()
        {
            return false;
        }

        public T Load()
        {
            // The object is built as the base type and cast through object at the end, so the cast
            // succeeds only when T is BrowserLibrariesConfiguration itself.
            var config = new BrowserLibrariesConfiguration();
            // Any exception from the reader is swallowed, so callers get a configuration without
            // locations instead of an error.
            try
            {
                if (_cloudReader != null)
                {
                    config.AvailableLibraries = _cloudReader.GetLibraryLocations();
                }
            }
            catch
            {

            }
            return (T)(object)config;
        }

        public bool Save(T item)
        {
            return false;
        }

        public void SetAccessMode(AccessType mode)
        {
            _accessMode = mode;
        }

        public AccessType GetAccessMode()
        {
            return _accessMode;
        }
    }
}

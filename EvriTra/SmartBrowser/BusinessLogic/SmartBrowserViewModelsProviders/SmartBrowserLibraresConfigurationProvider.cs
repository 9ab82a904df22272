/*
 * Builds the family browser's library configuration from local or company settings, merged with
 * cloud libraries when a cloud repository is supplied. GetSettingsRepository picks the repository
 * for reading and writing. Only Family and FastFamily browsers, or a global FamilyWithDynamo
 * version, can reach the company store, and only if the library type repository says Company.
 * Provide loads from that store and merges in cloud entries. SetActive calls Provide, sets the
 * active id and saves the result back to that same store.
 */
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.DAL.BrowserSettingsRepository;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.Utilities;
using System.Linq;

namespace EvriTra.SmartBrowser.BusinessLogic.SmartBrowserViewModelsProviders
{
    public class SmartBrowserLibraresConfigurationProvider : ISmartBrowserLibraresConfigurationProvider, IProvider<BrowserLibrariesConfiguration>
    {
        private SmartBrowserType _browserType;
        private IRepository<BrowserLibraryLocation> _libraryTypeRepository;
        private IRepository<BrowserLibrariesConfiguration> _localRepository;
        private IRepository<BrowserLibrariesConfiguration> _companyRepository;
        private IRepository<BrowserLibrariesConfiguration> _cloudRepository;

        public IRepository<BrowserLibrariesConfiguration> LocalRepository
        {
            get { return _localRepository; }
            set { _localRepository = value; }
        }
        public IRepository<BrowserLibrariesConfiguration> CompanyRepository
        {
            get { return _companyRepository; }
            set { _companyRepository = value; }
        }
        public IRepository<BrowserLibrariesConfiguration> CloudRepository
        {
            get { return _cloudRepository; }
            set { _cloudRepository = value; }
        }
        public SmartBrowserLibraresConfigurationProvider(SmartBrowserType browserType, IRepository<BrowserLibraryLocation> libraryTypeRepository, IRepository<BrowserLibrariesConfiguration> localRepository, IRepository<BrowserLibrariesConfiguration> companyRepository, IRepository<BrowserLibrariesConfiguration> cloudRepository = null)
        {
            _browserType = browserType;
            _libraryTypeRepository = libraryTypeRepository;
            _localRepository = localRepository;
            _companyRepository = companyRepository;
            _cloudRepository = cloudRepository;
        }

        public BrowserLibrariesConfiguration Provide()
        {
            BrowserLibrariesConfiguration browserLibrariesConfig = GetSettingsRepository().Load();
            if (CloudRepository != null)
            {
                // Empty cloud libraries are dropped before the merge so the cloud repository's
                // copy can replace them. Example: stored {A cloud with no locations, B} and cloud
                // {A, C} give {B}, then {B, A, C}.
                browserLibrariesConfig.AvailableLibraries.RemoveAll(w => w.StorageType == LibraryStorageType.Cloud && w.FamiliesLocations.Count() == 0);
                BrowserLibrariesConfiguration browserLibrariesConfig2 = CloudRepository.Load();
                // Cloud libraries are appended only when their ID is not already present, so an
                // existing entry wins over the cloud one.
                browserLibrariesConfig.AvailableLibraries.AddRange(browserLibrariesConfig2.AvailableLibraries.Where(w => !browserLibrariesConfig.AvailableLibraries.Select(s => s.ID).Contains(w.ID)));
            }
            return browserLibrariesConfig;
        }

        private IRepository<BrowserLibrariesConfiguration> GetSettingsRepository()
        {
            // All three conditions must hold for the early return. Any other browser type still
            // reaches the company check when Core.SmartBrowserVersion is FamilyWithDynamo.
            if (_browserType != SmartBrowserType.Family &&
                _browserType != SmartBrowserType.FastFamily &&
                Core.SmartBrowserVersion != SmartBrowserType.FamilyWithDynamo)
            {
                return _localRepository;
            }

            // Loads the library type setting on every call, so a change to it takes effect on the
            // next Provide or SetActive.
            if (_libraryTypeRepository.Load().BrowserLibraryType == BrowserLibraryType.Company)
            {
                return this._companyRepository;
            }

            return _localRepository;
        }

        public void SetActive(LibraryLocation lib)
        {
            try
            {
                // A library is accepted only if its storage location exists on disk or it is a
                // cloud library; otherwise nothing is saved.
                if (lib != null && (InputOutputUtilities.FileExists(lib?.StorageLocation) || lib?.StorageType == LibraryStorageType.Cloud))
                {
                    var libConfig = this.Provide();
                    libConfig.ActiveLibraryID = lib.ID;
                    // The saved configuration is the merged one from Provide, so cloud libraries
                    // added there are written into the local or company store too. Any exception
                    // is swallowed and leaves the stored settings unchanged.
                    this.GetSettingsRepository().Save(libConfig);
                }
            }
            catch
            { }
        }
    }
}

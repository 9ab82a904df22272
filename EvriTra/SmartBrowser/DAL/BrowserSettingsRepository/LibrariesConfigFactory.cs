/*
 * Builds the repository that loads and saves the browser libraries configuration from
 * BrowserLibrariesConfiguration.xml in the application data folder. The XML reader gets two
 * additional migration readers, one for XMLDataLoadConfiguration.xml and one for
 * BrowserSettings.xml. When nothing is stored, the repository falls back to an empty
 * configuration. RemoveEmptyLibraryLocations runs on both load and save, so stale file libraries
 * are dropped either way.
 */
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Data.Xml.Implemantations;
using EvriTra.Repository.Repositories.Implementations;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.DAL.BrowserSettingsRepository.MigrationReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using System.Collections.Generic;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.Utilities;
using AppDomainUtils = EvriTra.Utilities.AppDomainUtils;
using static EvriTra.Utilities.InputOutputUtilities;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;

namespace EvriTra.SmartBrowser.DAL.BrowserSettingsRepository
{
    public class LibrariesConfigFactory : IFactory<IRepository<BrowserLibrariesConfiguration>>
    {
        public IRepository<BrowserLibrariesConfiguration> Construct()
        {
            string configFile = AppDomainUtils.ApplicationData.GetFileName("BrowserLibrariesConfiguration.xml", updateFolder: false);
            
            // The list order is the order in which the additional readers are handed to the full
            // reader: the data-load migration comes first, then the BrowserSettings v2 migration.
            List<IXmlReader<BrowserLibrariesConfiguration>> additionalReaders = new List<IXmlReader<BrowserLibrariesConfiguration>>()
            {
                new XmlDataLoadConfigRepositoryReader("XMLDataLoadConfiguration.xml", new XmlRootAndExternalFoldersReader()),
                new BrowserSettingsv2RepositoryReader()
            };

            IXmlReader<BrowserLibrariesConfiguration> xmlReader = new XmlFullReaderAdditionalReaders<BrowserLibrariesConfiguration>(configFile,
                additionalReaders,
                serializable: true,
                useJWRosenSerializer: true);

            IFactory<BrowserLibrariesConfiguration> defaultProviderFactory = new DefaultBrowserLibrariesConfigFactory();

            return XmlFileRepository<BrowserLibrariesConfiguration>
                .Create(configFile)
                .SetReader(xmlReader)
                .SetDefaultProvider(defaultProviderFactory)
                .SetLoadProcessingFunc(RemoveEmptyLibraryLocations)
                .SetSaveProcessingFunc(RemoveEmptyLibraryLocations);
        }

        /// <summary>
        /// Works in place and returns the same instance. Only libraries with StorageType File are
        /// removed, and only when their StorageLocation file no longer exists; every other storage
        /// type is kept whatever its location holds. A null config or a null AvailableLibraries
        /// list passes through untouched, and a null config comes back as null.
        /// </summary>
        public static BrowserLibrariesConfiguration RemoveEmptyLibraryLocations(BrowserLibrariesConfiguration config)
        {
            config?.AvailableLibraries?.RemoveAll(x => 
                !FileExists(x.StorageLocation) 
                && x.StorageType == LibraryStorageType.File);

            return config;
        }
    }

    /// <summary>
    /// This is the repository's default provider; each call returns a new, empty configuration, so
    /// callers never share a default instance.
    /// </summary>
    internal class DefaultBrowserLibrariesConfigFactory : IFactory<BrowserLibrariesConfiguration>
    {
        public BrowserLibrariesConfiguration Construct()
        {
            return new BrowserLibrariesConfiguration();
        }
    }
}

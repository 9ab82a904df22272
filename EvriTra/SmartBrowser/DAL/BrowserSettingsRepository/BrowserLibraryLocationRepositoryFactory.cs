/*
 * Builds the XML-file repository that holds the browser's library location, shaped by the browser
 * type given to the constructor. Construct resolves the file under application data and adds one
 * migration reader. It decides once whether the store is editable and passes that to both the
 * reader and the access level, so the two agree. DefaultBrowserLibraryLocationFactory, built with
 * the same browser type, is the repository's default provider.
 */
using System.Collections.Generic;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Data.Xml.Implemantations;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.Repository.Repositories;
using EvriTra.Repository.Repositories.Implementations;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.SmartBrowser.DAL.BrowserSettingsRepository
{
    /// <summary>
    /// Custom Class.
    /// </summary>
    public class BrowserLibraryLocationRepositoryFactory :
        IFactory<IRepository<BrowserLibraryLocation>>
    {
        private SmartBrowserType _browserType;

        /// <summary>
        /// Custom constructor.
        /// </summary>
        public BrowserLibraryLocationRepositoryFactory(SmartBrowserType browserType)
        {
            _browserType = browserType;
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        public IRepository<BrowserLibraryLocation> Construct()
        {
            var filePath = ApplicationData.GetFileName("XMLDataLocationFile.xml");

            // The migration reader gets only the bare file name, while the repository and the full
            // reader get the resolved path in filePath.
            var xmlDataLoadFileSBMigratedReaders =
                new List<IXmlReader<BrowserLibraryLocation>>()
                {
                    // Migration XML Readers.
                    new MigrationReaders.XmlLocationReader("XMLDataLocationFile.xml")
                };

            // Only Local, Custom and Site browsers get an editable store; any other type, such as
            // Company, gets a read-only reader and AccessType.Read.
            var isEditable = _browserType == SmartBrowserType.Local ||
                             _browserType == SmartBrowserType.Custom ||
                             _browserType == SmartBrowserType.Site;

            return XmlFileRepository<BrowserLibraryLocation>
                .Create(filePath)
                .SetReader(new XmlFullReaderAdditionalReaders<BrowserLibraryLocation>(filePath,
                    xmlDataLoadFileSBMigratedReaders,
                    isEditable, true))
                .SetDefaultProvider(new DefaultBrowserLibraryLocationFactory(_browserType))
                .SetAccessor(isEditable ? AccessType.ReadAndWrite : AccessType.Read);
        }
    }

    /// <summary>
    /// Custom Class.
    /// </summary>
    class DefaultBrowserLibraryLocationFactory : IFactory<BrowserLibraryLocation>
    {
        private SmartBrowserType _browserType;

        /// <summary>
        /// Custom constructor.
        /// </summary>
        public DefaultBrowserLibraryLocationFactory(SmartBrowserType browserType)
        {
            _browserType = browserType;
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        public BrowserLibraryLocation Construct()
        {
            // Company browsers default to a Company library type, and every other browser type
            // defaults to FileLocation.
            return new BrowserLibraryLocation()
            {
                BrowserLibraryType = _browserType == SmartBrowserType.Company
                    ? BrowserLibraryType.Company
                    : BrowserLibraryType.FileLocation
            };
        }
    }
}

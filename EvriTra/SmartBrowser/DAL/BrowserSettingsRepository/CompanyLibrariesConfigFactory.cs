/*
 * Builds the XML-file repository that holds the company libraries configuration. The file is
 * resolved under application data. The reader is always created with the same two true flags, with
 * one migration reader that reads a differently named file through a root-and-external-folders
 * reader. Defaults come from DefaultBrowserLibrariesConfigFactory.
 */
using System.Collections.Generic;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Data.Xml.Implemantations;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.Repository.Repositories.Implementations;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.SmartBrowser.DAL.BrowserSettingsRepository
{
    /// <summary>
    /// CompanyLibrariesConfigFactory class is custom.
    /// </summary>
    public class CompanyLibrariesConfigFactory : IFactory<IRepository<BrowserLibrariesConfiguration>>
    {
        /// <summary>
        /// Custom method.
        /// </summary>
        public IRepository<BrowserLibrariesConfiguration> Construct()
        {
            var filePath = ApplicationData.GetFileName("CompanyLibrariesConfiguration.xml");

            // The migration source file name differs from the CompanyLibrariesConfiguration.xml
            // file that the repository itself stores to.
            var xmlDataLoadFileSBMigratedReaders =
                new List<IXmlReader<BrowserLibrariesConfiguration>>()
                {
                    // Migration XML Readers.
                    new MigrationReaders.XmlDataLoadConfigRepositoryReader("XMLCompanyDataLoadConfiguration.xml", new XmlRootAndExternalFoldersReader())
                };

            // No SetAccessor call is made here, so access is whatever XmlFileRepository uses when
            // none is set.
            return XmlFileRepository<BrowserLibrariesConfiguration>
                .Create(filePath)
                .SetReader(
                    new XmlFullReaderAdditionalReaders<BrowserLibrariesConfiguration>(filePath, xmlDataLoadFileSBMigratedReaders, true,
                        true)).SetDefaultProvider(new DefaultBrowserLibrariesConfigFactory());
        }
    }
}

/*
 * Reads an old XMLLocation file and derives a BrowserLibraryLocation from it. The type is set to
 * Company only when the old file says FromUserLocations is false. In every other case, including a
 * missing file or an exception, the result keeps the default BrowserLibraryLocation values.
 * SerializeItem writes nothing and returns false.
 */
using EvriTra.Repository.Data.Xml.Implemantations;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.Utilities.AppDomainUtils;
using static EvriTra.Utilities.CollectionUtils;
using EvriTra.Utilities;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;

namespace EvriTra.SmartBrowser.DAL.BrowserSettingsRepository.MigrationReaders
{
    public class XmlLocationReader : IXmlReader<BrowserLibraryLocation>
    {
        XmlFullReader<XMLLocation> _dataLoadConfigReader;

        public XmlLocationReader(string repositoryFileName)
        {
            _dataLoadConfigReader = new XmlFullReader<XMLLocation>(ApplicationData.GetFileName(repositoryFileName, updateFolder: false), true);
        }

        public BrowserLibraryLocation DeserializeItem()
        {
            // The instance is created before the try, so callers always receive a non-null
            // location even when reading fails.
            BrowserLibraryLocation config = new BrowserLibraryLocation();

            try
            {
                XMLLocation oldConfig = _dataLoadConfigReader.DeserializeItem();

                if (oldConfig != null)
                {
                        // When FromUserLocations is true, the constructor's default type is left
                        // in place.
                        if (!oldConfig.FromUserLocations)
                        {
                            config.BrowserLibraryType = BrowserLibraryType.Company;
                        }
                    
                }
            }
            catch
            {
                // Ignore
            }

            return config;
        }

        /// <summary>
        /// Writing is not supported for this source.
        /// </summary>
        public bool SerializeItem(BrowserLibraryLocation item)
        {
            return false;
        }
    }
}

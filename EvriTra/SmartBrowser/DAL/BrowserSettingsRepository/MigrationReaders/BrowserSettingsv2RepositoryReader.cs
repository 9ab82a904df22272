/*
 * Migrates an old BrowserSettings.xml (BrowseSettingsv2) into a BrowserLibrariesConfiguration. It
 * is read-only: SerializeItem always reports false. The result stays null when the old file yields
 * nothing, has no libraries, or none of its library files still exist. Otherwise each existing
 * library is copied along with its existing folders, and an active library is chosen.
 */
using EvriTra.Repository.Data.Xml.Implemantations;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using static EvriTra.Utilities.CollectionUtils;
using static EvriTra.Utilities.InputOutputUtilities;
using System.Linq;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;

namespace EvriTra.SmartBrowser.DAL.BrowserSettingsRepository.MigrationReaders
{
    public class BrowserSettingsv2RepositoryReader : IXmlReader<BrowserLibrariesConfiguration>
    {
        /// <summary>
        /// Built once in the constructor and bound to BrowserSettings.xml in application data.
        /// </summary>
        private XmlFullReader<BrowseSettingsv2> _browseSettingsv2Reader;

        public BrowserSettingsv2RepositoryReader()
        {
            _browseSettingsv2Reader = new XmlFullReader<BrowseSettingsv2>(ApplicationData.GetFileName("BrowserSettings.xml", false), true);
        }

        public BrowserLibrariesConfiguration DeserializeItem()
        {
            BrowserLibrariesConfiguration config = null;

            try
            {
                BrowseSettingsv2 oldConfig = _browseSettingsv2Reader.DeserializeItem();

                // A null or empty library list means there is nothing to migrate, and the method
                // returns null.
                if (oldConfig != null && !oldConfig.AvailableLibraries.IsNullOrEmptyIList())
                {
                    // A new configuration is created only if at least one old library file still
                    // exists, so a configuration with no libraries is never produced by this
                    // branch.
                    if (oldConfig.AvailableLibraries.Any(p => FileExists(p.StorageLocation)))
                    {
                        //Actual migration
                        config = new BrowserLibrariesConfiguration();
                        // The three flags are copied as they are; every other setting keeps the
                        // value a new BrowserLibrariesConfiguration starts with.
                        config.Create3DDwf = oldConfig.Create3DDwf;
                        config.Create3DDwfOnSynchronization = oldConfig.Create3DDwfOnSynchronization;
                        config.DeleteBackupsOnSynchronization = oldConfig.DeleteBackupsOnSynchronization;

                        foreach (var lib in oldConfig.AvailableLibraries)
                        {
                            if (FileExists(lib.StorageLocation))
                            {
                                LibraryLocation loc = new LibraryLocation(lib.StorageLocation);

                                if (!lib.FamiliesLocations.IsNullOrEmptyIList())
                                {
                                    // Only folders that still exist on disk are kept. When the old
                                    // list is null or empty, the location keeps the folder lists
                                    // its constructor gives it.
                                    loc.FamiliesLocations = lib.FamiliesLocations.FindAll(DirectoryExists);
                                }

                                if (!lib.ExtraFilesLocation.IsNullOrEmptyIList())
                                {
                                    loc.ExtraFilesLocations = lib.ExtraFilesLocation.FindAll(DirectoryExists);
                                }

                                config.AvailableLibraries.Add(loc);
                            }
                        }


                        // The old ActiveLibraryID is matched against the IDs of the migrated
                        // locations. If none match, the first migrated location becomes active,
                        // and if the list is empty the ID is null.
                        var active = config.AvailableLibraries.Find(x => x.ID == oldConfig.ActiveLibraryID);

                        if (active == null)
                        {
                            active = config.AvailableLibraries.FirstOrDefault();
                        }

                        config.ActiveLibraryID = active?.ID;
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
        /// Migration sources are never written back.
        /// </summary>
        public bool SerializeItem(BrowserLibrariesConfiguration item)
        {
            return false;
        }
    }
}

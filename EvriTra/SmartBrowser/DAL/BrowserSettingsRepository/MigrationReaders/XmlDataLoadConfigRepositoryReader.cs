/*
 * Migrates an older data-load configuration (DataLoadConfigurationFields) into a
 * BrowserLibrariesConfiguration. Each storage path that still exists becomes a LibraryLocation.
 * Its family and extra-file folders come from the injected provider, which is queried with that
 * path. The old Path selects the active library, and any failure yields null. Writing is not
 * supported.
 */
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.Repository.Data.Xml.Implemantations;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using System.Collections.Generic;
using System.Linq;
using EvriTra.Utilities.AppDomainUtils;
using static EvriTra.Utilities.CollectionUtils;
using static EvriTra.Utilities.InputOutputUtilities;

namespace EvriTra.SmartBrowser.DAL.BrowserSettingsRepository.MigrationReaders
{
    public class XmlDataLoadConfigRepositoryReader : IXmlReader<BrowserLibrariesConfiguration>
    {
        XmlFullReader<DataLoadConfigurationFields> _dataLoadConfigReader;
        /// <summary>
        /// Supplies Root/External folder pairs for a given library path. It is injected so the
        /// folder lookup can be replaced independently of the file reading.
        /// </summary>
        IValueProvider<string, List<RootAndExternalDir>> _xmlRootAndExternalFoldersReader;

        public XmlDataLoadConfigRepositoryReader(string repositoryFileName, IValueProvider<string, List<RootAndExternalDir>> xmlRootAndExternalFoldersReader)
        {
            _dataLoadConfigReader = new XmlFullReader<DataLoadConfigurationFields>(ApplicationData.GetFileName(repositoryFileName, updateFolder: false), true);
            _xmlRootAndExternalFoldersReader = xmlRootAndExternalFoldersReader;
        }

        public BrowserLibrariesConfiguration DeserializeItem()
        {
            BrowserLibrariesConfiguration config = null;

            try
            {
                DataLoadConfigurationFields oldConfig = _dataLoadConfigReader.DeserializeItem();

                // Migration needs a non-empty Paths list with at least one file that still exists.
                // Otherwise config stays null.
                if (oldConfig != null && !oldConfig.Paths.IsNullOrEmptyIList() && oldConfig.Paths.Any(FileExists))
                {
                    //Actual migration
                    config = new BrowserLibrariesConfiguration();
                    // Only the DWFX export flag and the start-up flag carry over from the old
                    // fields.
                    config.Create3DDwf = oldConfig.exportDWFX;
                    config.StartSmartBrowserOnStartUp = oldConfig.StartExternalSmartBrowserAutomaticaly;

                    foreach (var path in oldConfig.Paths)
                    {
                        if (FileExists(path))
                        {
                            LibraryLocation loc = new LibraryLocation(path);

                            // A null or empty result leaves the location with its default folder
                            // lists, but the location is still added.
                            List<RootAndExternalDir> roots = _xmlRootAndExternalFoldersReader.Provide(path);

                            if (!roots.IsNullOrEmptyIList())
                            {
                                foreach (RootAndExternalDir folders in roots)
                                {
                                    // Each pair adds its Root and External separately, without
                                    // duplicates, and only when the directory exists. For example,
                                    // pairs (A,B) and (A,C) with all folders present give
                                    // FamiliesLocations [A] and ExtraFilesLocations [B,C].
                                    if (!loc.FamiliesLocations.Any(x => x == folders.Root) && DirectoryExists(folders.Root))
                                    {
                                        loc.FamiliesLocations.Add(folders.Root);
                                    }
                                    if (!loc.ExtraFilesLocations.Any(x => x == folders.External) && DirectoryExists(folders.External))
                                    {
                                        loc.ExtraFilesLocations.Add(folders.External);
                                    }
                                }
                            }

                            config.AvailableLibraries.Add(loc);
                        }
                    }

                    // The active library is the one whose StorageLocation equals the old Path,
                    // compared as exact strings. Otherwise the first migrated location is used,
                    // and if there is none the ID is null.
                    var active = config.AvailableLibraries.Find(x => x.StorageLocation == oldConfig.Path);

                    if (active == null)
                    {
                        active = config.AvailableLibraries.FirstOrDefault();
                    }

                    config.ActiveLibraryID = active?.ID;
                }
            }
            catch
            {
                // Ignore
                config = null;
            }

            // This is null after any exception, because the catch resets config, so a half-built
            // configuration is never returned.
            return config;
        }

        /// <summary>
        /// The old data-load file is never written back.
        /// </summary>
        public bool SerializeItem(BrowserLibrariesConfiguration item)
        {
            return false;
        }
    }
}

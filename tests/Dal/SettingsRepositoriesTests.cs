/*
 * Checks the settings repositories that save and load the browser's configuration files in the
 * settings folder TestLibrary sets up, and their migration from older file formats. Each test
 * starts from an empty temporary settings folder. It writes files either through a repository or
 * directly with XmlSerializer via WriteSettingsFile, then reads them back with a freshly
 * constructed repository, so the checks see what reached the disk. Older formats are planted under
 * their old file names in a folder that holds no current file, and the new repository is expected
 * to turn them into the current model.
 */
using System.Xml.Serialization;
using EvriTra.SmartBrowser.DAL.BrowserSettingsRepository;
using EvriTra.SmartBrowser.DAL.FamiliesTreeRepositories;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Dal
{
    /// <summary>
    /// The browser settings kept in the add-in's settings folder: the library list (local and
    /// company), the library location type, the grouping-tree filters, and the older settings
    /// files they are migrated from.
    /// </summary>
    [Collection("ApplicationData")]
    public class SettingsRepositoriesTests
    {
        [Fact]
        public void LibrariesConfig_IsSavedAndLoadedWithoutLibrariesWhoseFileIsGone()
        {
            using (var library = new TestLibrary())
            {
                // Gives the kept library a file on disk, while Gone.xml is never created. The load
                // below is expected to drop only the entry with no file.
                File.WriteAllText(library.XmlPath, "<Families />");
                var kept = library.Location();
                var gone = new LibraryLocation(Path.Combine(library.Root, "Gone.xml"));
                // With the settings folder still empty, Load is expected to return a configuration
                // with no libraries rather than null.
                var repository = new LibrariesConfigFactory().Construct();
                var config = repository.Load();
                Assert.Empty(config.AvailableLibraries);

                config.AvailableLibraries.Add(kept);
                config.AvailableLibraries.Add(gone);
                config.ActiveLibraryID = kept.ID;
                Assert.True(repository.Save(config));

                // A new factory and repository read the file back, so the assertions check what
                // was written to disk, not the saved instance.
                var loaded = new LibrariesConfigFactory().Construct().Load();
                Assert.True(File.Exists(Path.Combine(library.SettingsDir, "BrowserLibrariesConfiguration.xml")));
                Assert.Equal(new[] { library.XmlPath }, loaded.AvailableLibraries.Select(l => l.StorageLocation));
                // The folders list survives the round trip along with the storage path and the
                // active library ID.
                Assert.Equal(new[] { library.FamiliesDir }, loaded.AvailableLibraries[0].FamiliesLocations);
                Assert.Equal(kept.ID, loaded.ActiveLibraryID);
            }
        }

        [Fact]
        public void LibrariesConfig_UnreadableFileGivesTheDefault()
        {
            using (var library = new TestLibrary())
            {
                Directory.CreateDirectory(library.SettingsDir);
                // A truncated XML document under the current file name. Loading it is expected to
                // give an empty default configuration instead of throwing.
                File.WriteAllText(Path.Combine(library.SettingsDir, "BrowserLibrariesConfiguration.xml"), "<BrowserLibrariesConfiguration><Avail");

                var config = new LibrariesConfigFactory().Construct().Load();

                Assert.NotNull(config);
                Assert.Empty(config.AvailableLibraries);
            }
        }

        [Fact]
        public void CompanyLibrariesConfig_MigratesTheOldDataLoadConfiguration()
        {
            using (var library = new TestLibrary())
            {
                library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                library.Read(ReaderMode.ReadLibrary);
                // The old company configuration lists a missing file before the real library. Only
                // the real one is expected after migration, and its exportDWFX flag is expected to
                // come across as Create3DDwf.
                var old = new DataLoadConfigurationFields(library.XmlPath) { exportDWFX = true };
                old.Paths.Add(Path.Combine(library.Root, "Gone.xml"));
                old.Paths.Add(library.XmlPath);
                WriteSettingsFile(library, "XMLCompanyDataLoadConfiguration.xml", old);

                var config = new CompanyLibrariesConfigFactory().Construct().Load();

                var migrated = Assert.Single(config.AvailableLibraries);
                Assert.Equal(library.XmlPath, migrated.StorageLocation);
                // The library was read before the migration, and the families and previews folders
                // written then are expected on the migrated entry.
                Assert.Equal(new[] { library.FamiliesDir }, migrated.FamiliesLocations);
                Assert.Equal(new[] { library.ExtraDir }, migrated.ExtraFilesLocations);
                // The single surviving library is expected to become the active one.
                Assert.Equal(migrated.ID, config.ActiveLibraryID);
                Assert.True(config.Create3DDwf);
            }
        }

        [Fact]
        public void LibrariesConfig_MigratesTheOldBrowserSettings()
        {
            using (var library = new TestLibrary())
            {
                File.WriteAllText(library.XmlPath, "<Families />");
                // The old settings keep a folder that does not exist next to the real one.
                // Migration is expected to drop the missing folder and to carry
                // DeleteBackupsOnSynchronization over.
                var old = new BrowseSettingsv2 { DeleteBackupsOnSynchronization = true };
                old.AvailableLibraries.Add(new FamiliesLibraryLocation
                {
                    StorageLocation = library.XmlPath,
                    FamiliesLocations = new List<string> { library.FamiliesDir, Path.Combine(library.Root, "Gone") },
                });
                WriteSettingsFile(library, "BrowserSettings.xml", old);

                var config = new LibrariesConfigFactory().Construct().Load();

                var migrated = Assert.Single(config.AvailableLibraries);
                Assert.Equal(new[] { library.FamiliesDir }, migrated.FamiliesLocations);
                Assert.True(config.DeleteBackupsOnSynchronization);
                Assert.Equal(migrated.ID, config.ActiveLibraryID);
            }
        }

        [Fact]
        public void BrowserLibraryLocation_IsWritableOnlyForTheLocalEditions()
        {
            using (var library = new TestLibrary())
            {
                // Local edition: the saved location type is read back by a separately constructed
                // repository.
                var local = new BrowserLibraryLocationRepositoryFactory(SmartBrowserType.Local).Construct();
                Assert.True(local.Save(new BrowserLibraryLocation(BrowserLibraryType.FileLocation)));
                Assert.Equal(BrowserLibraryType.FileLocation, new BrowserLibraryLocationRepositoryFactory(SmartBrowserType.Local).Construct().Load().BrowserLibraryType);

                var company = new BrowserLibraryLocationRepositoryFactory(SmartBrowserType.Company).Construct();
                // The company edition's repository is expected to refuse the save and return
                // false.
                Assert.False(company.Save(new BrowserLibraryLocation(BrowserLibraryType.Local)));
            }
        }

        [Fact]
        public void BrowserLibraryLocation_OldLocationFileNotFromUserLocationsIsCompany()
        {
            using (var library = new TestLibrary())
            {
                // An old location file built with false. The Local repository is expected to read
                // it as a Company library type.
                WriteSettingsFile(library, "XMLDataLocationFile.xml", new XMLLocation(false));

                var location = new BrowserLibraryLocationRepositoryFactory(SmartBrowserType.Local).Construct().Load();

                Assert.Equal(BrowserLibraryType.Company, location.BrowserLibraryType);
            }
        }

        [Fact]
        public void TreeFilters_DefaultToTheCategoryGroupingAndKeepWhatIsSaved()
        {
            using (var library = new TestLibrary())
            {
                // With no saved file, the filters are expected to default to a single entry
                // holding the category grouping's GUID.
                var repository = new TreeFilteringRepositoryFactory().Construct();
                Assert.Equal(new[] { FilterFactoryDisplayModelRepository.CategoryFilterFactoryGUID },
                    repository.Load().TreeFilters.Select(f => f.GUID));

                var saved = new TreeFiltersConfiguration();
                // The first constructor argument is what comes back as GUID below, so the
                // parameter filter carries the parameter name Width there.
                saved.TreeFilters.Add(new TreeFilter("host", FilterSource.Predefined));
                saved.TreeFilters.Add(new TreeFilter("Width", FilterSource.Parameter));
                Assert.True(repository.Save(saved));

                var loaded = new TreeFilteringRepositoryFactory().Construct().Load();
                Assert.Equal(new[] { "host", "Width" }, loaded.TreeFilters.Select(f => f.GUID));
                // Both order and source are kept: the second filter comes back as a parameter
                // filter.
                Assert.Equal(FilterSource.Parameter, loaded.TreeFilters[1].Source);
            }
        }

        /// <summary>
        /// Plants an object as XML under the given file name in the settings folder, for the older
        /// formats. The folder is created first, because TestLibrary's constructor only creates the
        /// families and previews folders.
        /// </summary>
        private static void WriteSettingsFile<T>(TestLibrary library, string fileName, T item)
        {
            Directory.CreateDirectory(library.SettingsDir);
            // File.Create overwrites any existing file, so a planted file fully replaces what was
            // there.
            using (var stream = File.Create(Path.Combine(library.SettingsDir, fileName)))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, item);
            }
        }
    }
}

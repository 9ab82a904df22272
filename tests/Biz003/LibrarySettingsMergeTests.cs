/*
 * Checks SmartBrowserLibraresConfigurationProvider, built from an edition and in-memory
 * repositories for the stored library type, the user's settings, the company's settings and,
 * optionally, the cloud libraries. Provide picks the user's or the company's settings and joins
 * the cloud libraries into them. SetActive saves the chosen library's ID in the user's settings,
 * and the cases read it back from LocalRepository.
 */
using EvriTra.Repository.Repositories.Implementations;
using EvriTra.SmartBrowser.BusinessLogic.SmartBrowserViewModelsProviders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Biz003
{
    /// <summary>
    /// The library settings the pane works with: the user's or the company's settings, joined with
    /// the cloud libraries; and the library made active.
    /// </summary>
    public class LibrarySettingsMergeTests
    {
        /// <summary>
        /// With no families given, FamiliesLocations is empty, which decides whether a stored cloud
        /// library is kept.
        /// </summary>
        private static LibraryLocation Library(string id, LibraryStorageType storageType, string storageLocation = "", params string[] families) =>
            new LibraryLocation { ID = id, StorageType = storageType, StorageLocation = storageLocation, FamiliesLocations = families.ToList() };

        private static BrowserLibrariesConfiguration Settings(params LibraryLocation[] libraries)
        {
            var settings = new BrowserLibrariesConfiguration();
            settings.AvailableLibraries.AddRange(libraries);
            return settings;
        }

        /// <summary>
        /// Each repository wraps the value passed in. A null cloud argument passes null, so the
        /// provider has no cloud libraries.
        /// </summary>
        private static SmartBrowserLibraresConfigurationProvider Provider(SmartBrowserType edition, BrowserLibraryType storedType,
            BrowserLibrariesConfiguration local, BrowserLibrariesConfiguration company, BrowserLibrariesConfiguration cloud = null) =>
            new SmartBrowserLibraresConfigurationProvider(edition,
                new RepositoryAsSimpleProvider<BrowserLibraryLocation>(new BrowserLibraryLocation { BrowserLibraryType = storedType }),
                new RepositoryAsSimpleProvider<BrowserLibrariesConfiguration>(local),
                new RepositoryAsSimpleProvider<BrowserLibrariesConfiguration>(company),
                cloud == null ? null : new RepositoryAsSimpleProvider<BrowserLibrariesConfiguration>(cloud));

        [Fact]
        public void Provide_JoinsTheStoredSettingsWithTheCloudLibraries()
        {
            // C0 is a cloud library with no family locations. C1 is stored with its own location
            // and also comes from the cloud with a different one.
            var local = Settings(
                Library("L1", LibraryStorageType.File, @"C:\Lib\L1.xml", @"C:\Lib"),
                Library("C0", LibraryStorageType.Cloud),
                Library("C1", LibraryStorageType.Cloud, "stored", "bucket-1"));
            var cloud = Settings(Library("C1", LibraryStorageType.Cloud, "from cloud", "bucket-1"), Library("C2", LibraryStorageType.Cloud, "", "bucket-2"));

            // The company settings are empty; this edition reads the user's settings.
            var settings = Provider(SmartBrowserType.SmartBrowserPro, BrowserLibraryType.Local, local, Settings(), cloud).Provide();

            // A stored cloud library with no family locations is dropped; a stored one wins over the
            // cloud's of the same ID; the cloud's new ones are added.
            Assert.Equal(new[] { "L1", "C1", "C2" }, settings.AvailableLibraries.Select(l => l.ID));
            Assert.Equal("stored", settings.AvailableLibraries[1].StorageLocation);
        }

        [Theory]
        [InlineData(SmartBrowserType.SmartBrowserPro, BrowserLibraryType.Company, "user")]
        [InlineData(SmartBrowserType.Family, BrowserLibraryType.Company, "company")]
        [InlineData(SmartBrowserType.FastFamily, BrowserLibraryType.Company, "company")]
        [InlineData(SmartBrowserType.Family, BrowserLibraryType.Local, "user")]
        public void Provide_ReadsTheCompanySettingsOnlyForTheFamilyEditionsSetToCompany(SmartBrowserType edition, BrowserLibraryType storedType, string expected)
        {
            // Only the Family and FastFamily rows with Company stored read the company settings.
            // SmartBrowserPro reads the user's settings even with Company stored.
            var settings = Provider(edition, storedType, Settings(Library("user", LibraryStorageType.File)), Settings(Library("company", LibraryStorageType.File))).Provide();

            Assert.Equal(expected, settings.AvailableLibraries.Single().ID);
        }

        [Fact]
        public void SetActive_SavesTheActiveLibraryOfAnExistingFileOrTheCloudOnly()
        {
            // A real file, because a file library is accepted only when its location exists.
            string file = Path.GetTempFileName();
            try
            {
                var local = Settings(Library("L1", LibraryStorageType.File, file));
                var provider = Provider(SmartBrowserType.SmartBrowserPro, BrowserLibraryType.Local, local, Settings(), Settings(Library("C1", LibraryStorageType.Cloud, "", "bucket-1")));

                // The location does not exist, so nothing is saved and the active ID stays null.
                provider.SetActive(Library("gone", LibraryStorageType.File, file + ".missing"));
                Assert.Null(provider.LocalRepository.Load().ActiveLibraryID);

                provider.SetActive(local.AvailableLibraries[0]);
                Assert.Equal("L1", provider.LocalRepository.Load().ActiveLibraryID);
                // A cloud library is accepted without any file check.
                provider.SetActive(Library("C1", LibraryStorageType.Cloud));
                Assert.Equal("C1", provider.LocalRepository.Load().ActiveLibraryID);
                // The saved settings hold the cloud library joined in.
                Assert.Equal(new[] { "L1", "C1" }, provider.LocalRepository.Load().AvailableLibraries.Select(l => l.ID));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}

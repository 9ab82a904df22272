/*
 * Tests how LibraryLocation works out its storage type, name and original XML path from the
 * location string, and how BrowserLibrariesConfiguration picks the active library by its ID.
 */
using System.IO;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Models
{
    public class LibrarySettingsTests
    {
        [Fact]
        public void LibraryLocation_TellsItsStorageAndName_FromItsLocation()
        {
            var folder = Path.Combine(Path.GetTempPath(), "models-lib-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                // Doors.xml itself is never written: an existing folder is enough for File
                // storage, and the name is the file name without its extension.
                var local = new LibraryLocation(Path.Combine(folder, "Doors.xml"));
                Assert.Equal(LibraryStorageType.File, local.StorageType);
                Assert.Equal("Doors", local.StorageName);
                Assert.Equal("", local.OriginalStorageLocation);

                // A web address counts as Cloud storage, named by its last path segment.
                var cloud = new LibraryLocation("https://api.lm.example/buckets/Windows") { FamiliesLocations = { folder } };
                Assert.Equal(LibraryStorageType.Cloud, cloud.StorageType);
                Assert.Equal("Windows", cloud.StorageName);
                // The original XML is looked for under the families location, else under the
                // extra files location.
                Assert.Equal("\\Windows.xml", cloud.OriginalStorageLocation);
                File.WriteAllText(Path.Combine(folder, "Windows.xml"), "");
                Assert.Equal(folder + "\\Windows.xml", cloud.OriginalStorageLocation);

                var missing = new LibraryLocation(Path.Combine(folder, "none", "Lib.xml"));
                // A path whose folder does not exist gives None.
                Assert.Equal(LibraryStorageType.None, missing.StorageType);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ActiveLibrary_IsTheOneWithTheActiveId_OrTheFirstWhenNoneIsSet()
        {
            var configuration = new BrowserLibrariesConfiguration();
            Assert.Null(configuration.ActiveLibrary());

            var first = new LibraryLocation("a.xml");
            var second = new LibraryLocation("b.xml");
            configuration.AvailableLibraries.AddRange(new[] { first, second });
            Assert.Same(first, configuration.ActiveLibrary());
            // Asking for the active library when no ID is set stores the first library's ID.
            Assert.Equal(first.ID, configuration.ActiveLibraryID);

            configuration.ActiveLibraryID = second.ID;
            Assert.Same(second, configuration.ActiveLibrary());
            configuration.ActiveLibraryID = "gone";
            // An ID that matches no library gives null, not the first library.
            Assert.Null(configuration.ActiveLibrary());
        }
    }
}

/*
 * Exercises the library tools on a temporary library built by TestLibrary. Family files are
 * written, then read into the library XML with ReaderMode.ReadLibrary, and then either tagged
 * through LibraryManager or located again through the location provider and XML readers. Each test
 * creates its own TestLibrary in a using block, so its folder is deleted when the test ends. The
 * class sits in the ApplicationData collection because TestLibrary re-points the add-in's settings
 * folder, and xUnit does not run tests of one collection side by side.
 */
using System.Collections.ObjectModel;
using EvriTra.SmartBrowser.DAL.LibraryReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders.LibraryLocationFiller;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Dal
{
    /// <summary>
    /// Tagging the families of a library (LibraryManager) and finding an existing library's
    /// folders from its XML (the location providers and XML readers).
    /// </summary>
    [Collection("ApplicationData")]
    public class LibraryToolsTests
    {
        [Fact]
        public void LibraryManager_TagsFamiliesAndKeepsTheTagsInTheLibraryXml()
        {
            using (var library = new TestLibrary())
            {
                library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                library.AddFamily(@"Doors\Door C.rfa", "Doors", -2000023, ("800 x 2000", 0.8, "Beech"));
                library.AddFamily(@"Windows\Window B.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));
                library.Read(ReaderMode.ReadLibrary);
                // The manager works on the families assigned here, so the tag calls below change
                // these loaded objects, and doorA is one of them.
                var manager = new LibraryManager(library.DocH, library.Dialogs) { families = library.LoadLibrary() };
                var doors = manager.families.Family.Where(f => f.Category == "Doors").ToList();
                var doorA = doors.Single(f => f.FamilyName == "Door A");

                manager.AddTagToFamily(new ObservableCollection<oFamily>(doors), "Fire rated");
                // Door A gets Fire rated a second time; the assertion on its tag text below
                // expects Fire rated to appear once, not twice.
                manager.AddTagToFamily(new ObservableCollection<oFamily> { doorA }, "Fire rated");
                manager.AddTagToFamily(new ObservableCollection<oFamily> { doorA }, "Acoustic");
                // Writes the tagged families back to the library XML. The second manager below
                // loads from that file, so its tag lookups pass only if the tags were saved.
                manager.UploadXmlData(library.XmlPath);

                Assert.True(doorA.IsTagged);
                // The expected text lists the tags joined by newlines in sorted order: Acoustic
                // was added after Fire rated yet comes first.
                Assert.Equal("Acoustic" + Environment.NewLine + "Fire rated", doorA.FamilyTags);
                Assert.False(manager.families.Family.Single(f => f.FamilyName == "Window B").IsTagged);
                var reloaded = new LibraryManager(library.DocH, library.Dialogs) { families = library.LoadLibrary() };
                // The tag object comes from the reloaded library and is reused after the removals
                // below to look Fire rated up again.
                var fireRated = reloaded.GetAllFamiliesTags().Single(t => t.Name == "Fire rated");
                Assert.Equal(new[] { "Door A", "Door C" }, reloaded.GetAllFamiliesByTag(fireRated).Select(f => f.FamilyName).OrderBy(n => n));
                Assert.Equal(new[] { "Window B" }, reloaded.GetFamiliesWithoutTags().Select(f => f.FamilyName));

                // Removes Fire rated from Door C only, then drops Acoustic from every family.
                // Afterwards only Door A carries Fire rated, and Acoustic is gone from the tag
                // list entirely.
                reloaded.RemoveTagFromFamily(new ObservableCollection<oFamily>(reloaded.families.Family.Where(f => f.FamilyName == "Door C")), "Fire rated");
                reloaded.RemoveTagFromAllFamilies("Acoustic");
                Assert.Equal(new[] { "Door A" }, reloaded.GetAllFamiliesByTag(fireRated).Select(f => f.FamilyName));
                Assert.Equal(new[] { "Fire rated" }, reloaded.GetAllFamiliesTags().Select(t => t.Name));
            }
        }

        [Fact]
        public void LocalLibraryLocation_IsFoundFromTheLibraryXml()
        {
            using (var library = new TestLibrary())
            {
                library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                library.AddFamily(@"Windows\Window B.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));
                library.Read(ReaderMode.ReadLibrary);

                // The provider reads the library XML through XmlRootAndExternalFoldersReader to
                // recover the families and previews folders that Read wrote into it.
                var location = new LocalLibraryLocationProvider().Provide(
                    new LibraryLocationByFileNameProviderArgs(library.XmlPath, new XmlRootAndExternalFoldersReader()));

                Assert.Equal(library.XmlPath, location.StorageLocation);
                Assert.Equal(new[] { library.FamiliesDir }, location.FamiliesLocations);
                Assert.Equal(new[] { library.ExtraDir }, location.ExtraFilesLocations);
            }
        }

        [Fact]
        public void FamilyDatePathAndExternalPathReader_ListsEachFamilyWithItsFiles()
        {
            using (var library = new TestLibrary())
            {
                var door = library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                library.Read(ReaderMode.ReadLibrary);

                // With one family read in, the reader is expected to return exactly one entry,
                // which Assert.Single also hands back.
                var entry = Assert.Single(new XmlFamilyDatePathAndExternalPathReader().Provide(new LibraryMainInfoProviderArgs(library.XmlPath, true)));

                Assert.Equal(library.FamiliesDir, entry.RootFolder);
                Assert.Equal("Door A", entry.FamilyName);
                Assert.Equal(door, entry.Path);
                // The date is the file's last write time formatted to the minute, so the expected
                // string is built the same way from the file itself.
                Assert.Equal(File.GetLastWriteTime(door).ToString("yyyy-MM-dd H:mm"), entry.Date);
                // The preview path is the family file's name plus .png inside the extra files
                // folder, so Door A.rfa becomes Door A.rfa.png.
                Assert.Equal(Path.Combine(library.ExtraDir, "Door A.rfa.png"), entry.PngPath);
                Assert.False(entry.IsSystemFamily);
            }
        }

        [Fact]
        public void LocalLibraryLocation_OfAFileThatIsNoLibraryIsNone()
        {
            using (var library = new TestLibrary())
            {
                // Overwrites the library path with text that is not XML. The provider is expected
                // to return null for it rather than throw.
                File.WriteAllText(library.XmlPath, "not xml");

                var location = new LocalLibraryLocationProvider().Provide(
                    new LibraryLocationByFileNameProviderArgs(library.XmlPath, new XmlRootAndExternalFoldersReader()));

                Assert.Null(location);
            }
        }
    }
}

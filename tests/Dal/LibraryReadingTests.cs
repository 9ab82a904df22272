/*
 * Tests reading a folder of family files into a library XML through TestLibrary. TestLibrary
 * writes family and project files with given categories and types, runs the reader and loads the
 * XML back. The tests cover a full read and synchronization after files are added, changed and
 * deleted. They also cover the status provider's flags, an unreadable file, an empty folder,
 * skipped backup copies and archive folders, and system families taken from a project file. Each
 * TestLibrary is disposed at the end of its test.
 */
using EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryStatusProviders;
using EvriTra.SmartBrowser.Models;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Dal
{
    /// <summary>
    /// Reading a folder of family files into the library XML and keeping it in sync, through
    /// LibraryReader and the part 004 readers it routes to.
    /// </summary>
    [Collection("ApplicationData")]
    public class LibraryReadingTests
    {
        [Fact]
        public void ReadLibrary_ReadsTheFamiliesOfTheFolderIntoTheLibraryXml()
        {
            using (var library = new TestLibrary())
            {
                // Each tuple is one type: its name, Width and Material value.
                library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"), ("1000 x 2100", 1.0, "Ash"));
                library.AddFamily(@"Windows\Window B.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));

                var result = library.Read(ReaderMode.ReadLibrary);

                Assert.Equal(ReadStatus.Success, result.State);
                var families = library.LoadLibrary().Family.OrderBy(f => f.FamilyName).ToList();
                Assert.Equal(new[] { "Door A", "Window B" }, families.Select(f => f.FamilyName));
                Assert.Equal(new[] { "Doors", "Windows" }, families.Select(f => f.Category));
                // The category ids given to AddFamily come back as long values.
                Assert.Equal(new[] { -2000023L, -2000014L }, families.Select(f => f.CategoryID));
                Assert.Equal(new[] { "900 x 2100", "1000 x 2100" }, families[0].Types.Select(t => t.Name));
                var ash = families[0].Types[1].Parameters;
                // The Width written as 1.0 is read back as the string "1".
                Assert.Equal("1", ash.Single(p => p.ParameterName == "Width").ParameterValue);
                Assert.Equal("Ash", ash.Single(p => p.ParameterName == "Material").ParameterValue);
                Assert.All(families, f => Assert.True(File.Exists(f.PNGPath)));
                // Each family's preview image exists and lies under the extra-files folder.
                Assert.All(families, f => Assert.StartsWith(library.ExtraDir, f.PNGPath));
            }
        }

        [Fact]
        public void Synchronize_FollowsAddedChangedAndDeletedFiles()
        {
            using (var library = new TestLibrary())
            {
                // AddFamily returns the written file's path, kept here to touch or delete later.
                var door = library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                var window = library.AddFamily(@"Windows\Window B.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));
                library.Read(ReaderMode.ReadLibrary);

                library.AddFamily(@"Doors\Door C.rfa", "Doors", -2000023, ("800 x 2000", 0.8, "Beech"));
                // Door A is written again with a second type, and Touch changes its file time so
                // the change is noticed.
                library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"), ("950 x 2100", 0.95, "Oak"));
                TestLibrary.Touch(door, 5);
                // Window B's file disappears, so synchronizing must drop it from the library.
                File.Delete(window);

                // The status passed tells the reader which kinds of change to handle: changed
                // files and new ones.
                var result = library.Read(ReaderMode.Synchronize, LibraryStatus.NeedSynch | LibraryStatus.NewFiles);

                Assert.Equal(ReadStatus.Success, result.State);
                var families = library.LoadLibrary().Family.OrderBy(f => f.FamilyName).ToList();
                // Window B is gone after its file was deleted, and Door C has been added.
                Assert.Equal(new[] { "Door A", "Door C" }, families.Select(f => f.FamilyName));
                Assert.Equal(new[] { "900 x 2100", "950 x 2100" }, families[0].Types.Select(t => t.Name));
                Assert.Equal("2026-01-05 9:30", families[0].DateCreated);
            }
        }

        [Fact]
        public void SynchronizationStatus_ReportsWhatChangedSinceTheLastRead()
        {
            using (var library = new TestLibrary())
            {
                var door = library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                var window = library.AddFamily(@"Windows\Window B.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));
                library.Read(ReaderMode.ReadLibrary);
                var status = new XmlLibrarySynchronizationStatusProvider(new XmlFamilyDatePathAndExternalPathReader());
                // A local function, so each check builds fresh arguments from the library's
                // current location.
                LibraryStatus Status() => status.Provide(new LibraryStatusProviderArgs(library.Location(), reset: true));

                Assert.Equal(LibraryStatus.UpToDate, Status());

                TestLibrary.Touch(door, 5);
                // A changed file alone gives NeedSynch.
                Assert.Equal(LibraryStatus.NeedSynch, Status());

                library.AddFamily(@"Doors\Door C.rfa", "Doors", -2000023, ("800 x 2000", 0.8, "Beech"));
                // The flags combine: a new file adds NewFiles to NeedSynch.
                Assert.Equal(LibraryStatus.NeedSynch | LibraryStatus.NewFiles, Status());

                File.Delete(window);
                // A deleted file makes the status Corrupted, which takes the place of NeedSynch,
                // while NewFiles stays.
                Assert.Equal(LibraryStatus.Corrupted | LibraryStatus.NewFiles, Status());

                // Synchronizing with the reported flags brings the library back to UpToDate.
                library.Read(ReaderMode.Synchronize, LibraryStatus.Corrupted | LibraryStatus.NewFiles);
                Assert.Equal(LibraryStatus.UpToDate, Status());
            }
        }

        [Fact]
        public void ReadLibrary_CountsAnUnreadableFileAsFailedAndReadsTheOthers()
        {
            using (var library = new TestLibrary())
            {
                library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                // The text is not a family file. The read still succeeds, and only the real family
                // is kept.
                File.WriteAllText(Path.Combine(library.FamiliesDir, "Broken.rfa"), "not a family file");

                var result = library.Read(ReaderMode.ReadLibrary);

                Assert.Equal(ReadStatus.Success, result.State);
                Assert.Equal(new[] { "Door A" }, library.LoadLibrary().Family.Select(f => f.FamilyName));
            }
        }

        [Fact]
        public void ReadLibrary_OfAnEmptyFolderWritesAnEmptyLibrary()
        {
            using (var library = new TestLibrary())
            {
                var result = library.Read(ReaderMode.ReadLibrary);

                Assert.Equal(ReadStatus.Success, result.State);
                // A library XML is written even when the folder holds no families.
                Assert.True(File.Exists(library.XmlPath));
                Assert.Empty(library.LoadLibrary().Family);
            }
        }

        [Fact]
        public void ReadLibrary_SkipsBackupCopiesAndArchiveFolders()
        {
            using (var library = new TestLibrary())
            {
                library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                // A copy with a numbered suffix before .rfa and a family under an Archive folder
                // are both left out of the library.
                library.AddFamily(@"Doors\Door A.0001.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                library.AddFamily(@"Archive\Door Old.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));

                library.Read(ReaderMode.ReadLibrary);

                Assert.Equal(new[] { "Door A" }, library.LoadLibrary().Family.Select(f => f.FamilyName));
            }
        }

        [Fact]
        public void ReadLibrary_AddsTheElementTypesOfProjectFilesAsSystemFamilies()
        {
            using (var library = new TestLibrary())
            {
                // A project file lists element types, which are grouped by FamilyName into system
                // families: two types for Basic Wall and one for Curtain Wall.
                File.WriteAllText(Path.Combine(library.FamiliesDir, "Walls.rvt"),
                    "<RevitDocument Kind=\"Project\">" +
                    "<ElementType Name=\"Generic 200\" FamilyName=\"Basic Wall\" CategoryId=\"-2000011\" Category=\"Walls\" />" +
                    "<ElementType Name=\"Generic 300\" FamilyName=\"Basic Wall\" CategoryId=\"-2000011\" Category=\"Walls\" />" +
                    "<ElementType Name=\"Glazing\" FamilyName=\"Curtain Wall\" CategoryId=\"-2000011\" Category=\"Walls\" /></RevitDocument>");

                library.Read(ReaderMode.ReadLibrary);

                var families = library.LoadLibrary().Family.OrderBy(f => f.FamilyName).ToList();
                Assert.Equal(new[] { "Basic Wall", "Curtain Wall" }, families.Select(f => f.FamilyName));
                Assert.All(families, f => Assert.True(f.SystemFamily));
                // Basic Wall holds both Generic types.
                Assert.Equal(new[] { "Generic 200", "Generic 300" }, families[0].Types.Select(t => t.Name));

                // Reading the folder again adds no second entry for a system family.
                library.Read(ReaderMode.ReadLibrary);
                Assert.Equal(new[] { "Basic Wall", "Curtain Wall" }, library.LoadLibrary().Family.Select(f => f.FamilyName).OrderBy(n => n));
            }
        }
    }
}

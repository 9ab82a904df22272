using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Xunit;
using CommonFunctionsClass = EvriTra.Revit.SmartBrowser.CommonFunctions.CommonFunctions;

namespace EvriTra.SmartBrowser.Tests.Forms002
{
    /// <summary>
    /// The XML manager's reading of a folder of family files into a library, and its
    /// synchronization after the files changed.
    /// </summary>
    public class XmlManagerTests
    {
        private static string Door(string width) =>
            "<RevitDocument Kind=\"Family\" Name=\"Single Door\"><Category Id=\"-2000023\" Name=\"Doors\" />" +
            "<Parameter Name=\"Width\" StorageType=\"String\" />" +
            "<Type Name=\"900 x 2100\"><Value Parameter=\"Width\">" + width + "</Value></Type></RevitDocument>";

        private const string Window =
            "<RevitDocument Kind=\"Family\" Name=\"Casement Window\"><Category Id=\"-2000014\" Name=\"Windows\" />" +
            "<Type Name=\"1200 x 1500\" /></RevitDocument>";

        private static Families ReadLibrary(string path)
        {
            var names = new List<string>();
            return FamilyReader.GetExistingFamilies(path, ref names);
        }

        private static string Width(Families library) =>
            library.Family.Single(f => f.FamilyName == "Single Door").Types.Single().Parameters.Single(p => p.ParameterName == "Width").ParameterValue;

        [Fact]
        public void ReadFamilies_PutsTheFolderIntoTheLibrary_AndSynchronizationTakesChangedAndRemovedFiles()
        {
            var folder = Path.Combine(Path.GetTempPath(), "forms002-xml-" + Guid.NewGuid().ToString("N"));
            var root = Path.Combine(folder, "Families");
            Directory.CreateDirectory(Path.Combine(root, "Doors"));
            Directory.CreateDirectory(Path.Combine(root, "Windows"));
            var door = Path.Combine(root, "Doors", "Single Door.rfa");
            var window = Path.Combine(root, "Windows", "Casement Window.rfa");
            File.WriteAllText(door, Door("900"));
            File.WriteAllText(window, Window);
            File.WriteAllText(Path.Combine(root, "Doors", "Single Door.0001.rfa"), Door("1"));
            var previews = Path.Combine(folder, "Previews");
            Directory.CreateDirectory(previews);
            // The library exists with its description, so no description is asked for.
            var library = Path.Combine(folder, "Library.xml");
            File.WriteAllText(library, "<Families><XmlInformation><Version>" + EvriTra.Revit.SmartBrowser.SBGlobalConstants.XML_Version +
                "</Version><PersonCreated>Tester</PersonCreated></XmlInformation></Families>");
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());

            HashSet<string> rfaFiles = null;
            string size = null;
            Assert.True(CommonFunctionsClass.CollectRfaFilePathsFromRootPath(root, ref rfaFiles, ref size));
            Assert.True(new FamilyReader(uiApp, library, rfaFiles, size, root, false, previews).ReadFamilies());

            var read = ReadLibrary(library);
            Assert.Equal(new[] { "Casement Window", "Single Door" }, read.Family.Select(f => f.FamilyName).OrderBy(n => n));
            Assert.Equal("Doors", read.Family.Single(f => f.FamilyName == "Single Door").Category);
            Assert.Equal("900", Width(read));
            Assert.True(File.Exists(Path.Combine(previews, "Single Door.rfa.png")));
            Assert.Equal("Tester", read.XmlInformation.PersonCreated);

            // The door changes (written later than the library records), the window is removed.
            File.WriteAllText(door, Door("1000"));
            File.SetLastWriteTime(door, DateTime.Now.AddMinutes(5));
            File.Delete(window);
            bool terminated = false;
            Assert.True(new FamilyReader(uiApp, library, null, "", root, false, previews).SynchriniseFamilies(ref terminated, false, false, false, false, false));

            var synchronized = ReadLibrary(library);
            Assert.False(terminated);
            Assert.Equal(new[] { "Single Door" }, synchronized.Family.Select(f => f.FamilyName));
            Assert.Equal("1000", Width(synchronized));
        }
    }
}

/*
 * Drives the XML manager form through reflection. The test sets its private combo boxes and
 * invokes its private click handlers, while a WinForms timer closes any message boxes they raise.
 * Family files are XML texts from Door and Window, and Door takes the Width value so that a
 * rewritten file can be told apart after synchronization. The tests check three things: adding a
 * folder writes its families into the named library and makes that library current, FamilyReader
 * reads and then synchronizes a folder, and a synchronize keeps the chosen preview folder and each
 * family's folders. Each test uses its own temp folder, but the settings files are shared, and the
 * xUnit collection keeps its tests from running in parallel with others in the same collection.
 */
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.AppDomainUtils;
using Xunit;
using CommonFunctionsClass = EvriTra.Revit.SmartBrowser.CommonFunctions.CommonFunctions;

namespace EvriTra.SmartBrowser.Tests.Forms002
{
    /// <summary>
    /// The XML manager's reading of a folder of family files into a library, and its
    /// synchronization after the files changed.
    /// </summary>
    [Collection("Forms002 settings")]
    public class XmlManagerTests
    {
        /// <summary>
        /// Width becomes the type's value for the Width parameter, so a test can write a changed
        /// door and read the new value back.
        /// </summary>
        private static string Door(string width) =>
            "<RevitDocument Kind=\"Family\" Name=\"Single Door\"><Category Id=\"-2000023\" Name=\"Doors\" />" +
            "<Parameter Name=\"Width\" StorageType=\"String\" />" +
            "<Type Name=\"900 x 2100\"><Value Parameter=\"Width\">" + width + "</Value></Type></RevitDocument>";

        /// <summary>
        /// Has no parameters and one type, under a different category id than the door.
        /// </summary>
        private const string Window =
            "<RevitDocument Kind=\"Family\" Name=\"Casement Window\"><Category Id=\"-2000014\" Name=\"Windows\" />" +
            "<Type Name=\"1200 x 1500\" /></RevitDocument>";

        private static Families ReadLibrary(string path)
        {
            var names = new List<string>();
            // names only fills the ref parameter; just the returned Families is used.
            return FamilyReader.GetExistingFamilies(path, ref names);
        }

        /// <summary>
        /// Single makes this throw if the door appears twice, has more than one type, or lacks
        /// exactly one Width parameter. That is how a duplicate read surfaces.
        /// </summary>
        private static string Width(Families library) =>
            library.Family.Single(f => f.FamilyName == "Single Door").Types.Single().Parameters.Single(p => p.ParameterName == "Width").ParameterValue;

        /// <summary>
        /// Reads a private instance field by name. If the field is renamed, GetField returns null
        /// and the call fails.
        /// </summary>
        private static System.Windows.Forms.ComboBox Combo(object form, string field) =>
            (System.Windows.Forms.ComboBox)form.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

        private static void Set(object form, string field, string text) => Combo(form, field).Text = text;

        /// <summary>
        /// A library with its description and no family, so no description is asked for.
        /// </summary>
        private static string EmptyLibrary(string path)
        {
            // The version is the constant the code expects, and PersonCreated is filled. The
            // reading test later checks that this creator survives, showing the reader keeps the
            // existing XmlInformation.
            File.WriteAllText(path, "<Families><XmlInformation><Version>" + EvriTra.Revit.SmartBrowser.SBGlobalConstants.XML_Version +
                "</Version><PersonCreated>Tester</PersonCreated></XmlInformation></Families>");
            return path;
        }

        /// <summary>
        /// The XML manager with the library Office in the folder, its previews folder and the root folder to read.
        /// </summary>
        private static EvriTra.Revit.SmartBrowser.Forms.FormBrowserOptions Manager(UIApplication uiApp, string folder, string previews, string root)
        {
            var form = new EvriTra.Revit.SmartBrowser.Forms.FormBrowserOptions(uiApp);
            // The combos are set after InitializeBrowserOptions, so the values in place when a
            // handler runs are the test's values.
            form.InitializeBrowserOptions();
            Set(form, "comboBoxDirectories", folder);
            Set(form, "comboBoxPNGDWF", previews);
            // The library name without its extension; together with comboBoxDirectories it names
            // Office.xml in that folder.
            Set(form, "comboBoxFileName", "Office");
            Set(form, "comboBoxRootFolders", root);
            return form;
        }

        /// <summary>
        /// Calls an event handler directly, with a null sender and empty arguments, in place of a
        /// button click.
        /// </summary>
        private static void Click(object form, string handler) =>
            form.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

        /// <summary>
        /// Runs the action and answers every message box it shows with its default button; the
        /// texts of the messages are returned.
        /// </summary>
        private static List<string> AnsweringMessages(Action action)
        {
            var messages = new List<string>();
            // A WinForms timer ticks through the message loop that a modal message box runs. Its
            // ticks therefore fire while action is blocked inside the box, every 300 ms.
            using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    // Message boxes are found by a type name containing "MessageBox". ToList
                    // copies the matches before Close changes OpenForms.
                    foreach (var box in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()
                                 .Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        // Records each box's control texts followed by its caption, so tests can
                        // count and inspect the messages.
                        messages.Add(string.Join(" ", box.Controls.Cast<System.Windows.Forms.Control>().Select(c => c.Text)) + " " + box.Text);
                        box.Close();
                    }
                };
                timer.Start();
                // The timer is disposed once action returns, so it cannot close boxes shown by
                // later code.
                action();
            }
            return messages;
        }

        [Fact]
        public void XmlManager_ReadsTheChosenFolderIntoTheNamedLibrary_AndAFolderWithoutFamiliesIsRefused()
        {
            var folder = Path.Combine(Path.GetTempPath(), "forms002-xmlform-" + Guid.NewGuid().ToString("N"));
            var root = Path.Combine(folder, "Families");
            var empty = Path.Combine(folder, "Empty");
            var libraries = Path.Combine(folder, "Libraries");
            foreach (var directory in new[] { root, empty, libraries })
                Directory.CreateDirectory(directory);
            File.WriteAllText(Path.Combine(root, "Single Door.rfa"), Door("900"));
            File.WriteAllText(Path.Combine(root, "Casement Window.rfa"), Window);
            var library = EmptyLibrary(Path.Combine(libraries, "Office.xml"));
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());

            // The root folder chosen first is the empty one, so Add must refuse it.
            using (var form = Manager(uiApp, libraries, libraries, empty))
            {
                var refused = AnsweringMessages(() => Click(form, "buttonAdd_Click"));
                // The refusal shows exactly one message, and the library still has no families.
                Assert.Single(refused);
                Assert.Empty(ReadLibrary(library).Family);

                // The same form then gets the folder that holds the two families.
                Set(form, "comboBoxRootFolders", root);
                AnsweringMessages(() => Click(form, "buttonAdd_Click"));
            }

            // Names are sorted before comparing, because the test does not fix the order in which
            // files are read.
            Assert.Equal(new[] { "Casement Window", "Single Door" }, ReadLibrary(library).Family.Select(f => f.FamilyName).OrderBy(n => n));
            // After a successful add, the library is the current XML file and is listed in the
            // saved configuration's Paths.
            Assert.Equal(library, CommonFunctionsClass.GetCurrentXMLFilePath());
            Assert.Contains(library, CommonFunctionsClass.GetXMLConfiguration().Paths);
        }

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
            // A numbered copy with Width 1. Reading it as well would show up as a second Single
            // Door, or as a wrong width.
            File.WriteAllText(Path.Combine(root, "Doors", "Single Door.0001.rfa"), Door("1"));
            var previews = Path.Combine(folder, "Previews");
            Directory.CreateDirectory(previews);
            var library = EmptyLibrary(Path.Combine(folder, "Library.xml"));
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());

            HashSet<string> rfaFiles = null;
            string size = null;
            // The same collection step used by the library test, which leaves the .0001 copy out
            // of rfaFiles.
            Assert.True(CommonFunctionsClass.CollectRfaFilePathsFromRootPath(root, ref rfaFiles, ref size));
            Assert.True(new FamilyReader(uiApp, library, rfaFiles, size, root, false, previews).ReadFamilies());

            var read = ReadLibrary(library);
            Assert.Equal(new[] { "Casement Window", "Single Door" }, read.Family.Select(f => f.FamilyName).OrderBy(n => n));
            Assert.Equal("Doors", read.Family.Single(f => f.FamilyName == "Single Door").Category);
            Assert.Equal("900", Width(read));
            // The preview is named after the family file plus ".png" and written into the previews
            // folder.
            Assert.True(File.Exists(Path.Combine(previews, "Single Door.rfa.png")));
            Assert.Equal("Tester", read.XmlInformation.PersonCreated);

            bool updated = false, missing = false;
            // Both flags start false and are set through ref. Right after reading, nothing is out
            // of date.
            EvriTra.Revit.SmartBrowser.XMLDataClases.FamiliesUtils.CheckFamiliesForSynchronization(read, ref updated, ref missing);
            Assert.False(updated || missing);

            // The door changes (written a day later than the library records), the window is removed:
            // the check that lights the XML manager's synchronize sign finds both.
            File.WriteAllText(door, Door("1000"));
            // Setting the write time a day ahead makes the file clearly newer than the date
            // recorded in the library.
            File.SetLastWriteTime(door, DateTime.Now.AddDays(1));
            File.Delete(window);
            // The flags are not reset before this call. Only updated is checked here.
            EvriTra.Revit.SmartBrowser.XMLDataClases.FamiliesUtils.CheckFamiliesForSynchronization(read, ref updated, ref missing);
            Assert.True(updated);
            // A library holding only the window, whose file is now deleted, sets missing.
            EvriTra.Revit.SmartBrowser.XMLDataClases.FamiliesUtils.CheckFamiliesForSynchronization(
                new Families { Family = read.Family.Where(f => f.FamilyName == "Casement Window").ToList() }, ref updated, ref missing);
            Assert.True(missing);
            bool terminated = false;
            // No file set and an empty size are passed, so synchronization works from the library
            // at this path and the root folder. terminated comes back through ref.
            Assert.True(new FamilyReader(uiApp, library, null, "", root, false, previews).SynchriniseFamilies(ref terminated, false, false, false, false, false));

            var synchronized = ReadLibrary(library);
            Assert.False(terminated);
            // The removed window is dropped, and the door's new Width of 1000 is read.
            Assert.Equal(new[] { "Single Door" }, synchronized.Family.Select(f => f.FamilyName));
            Assert.Equal("1000", Width(synchronized));
        }

        [Fact]
        public void XmlManager_KeepsTheChosenPreviewFolder_AndSynchronizeKeepsEachFamilysFolder()
        {
            // A fresh settings folder: no library configuration saved yet.
            File.Delete(Path.Combine(ApplicationData.GetFolderPath(Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90),
                EvriTra.Revit.SmartBrowser.SBGlobalConstants.File_XMLDataLoadConfigurationFile));
            var folder = Path.Combine(Path.GetTempPath(), "forms002-xmlsync-" + Guid.NewGuid().ToString("N"));
            // The root is the "lib" subfolder of the folder that also holds Office.xml, so the
            // stored folder names are relative to that folder.
            var root = Path.Combine(folder, "lib");
            var previews = Path.Combine(folder, "Previews");
            Directory.CreateDirectory(Path.Combine(root, "Doors"));
            Directory.CreateDirectory(previews);
            var door = Path.Combine(root, "Doors", "Single Door.rfa");
            File.WriteAllText(door, Door("900"));
            var library = EmptyLibrary(Path.Combine(folder, "Office.xml"));
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            using (var form = Manager(uiApp, folder, previews, root))
            {
                AnsweringMessages(() => Click(form, "buttonAdd_Click"));
            }
            var read = ReadLibrary(library).Family.Single();
            // ParentFolderName is stored relative to the library folder, for example lib and Doors
            // joined by the separator.
            Assert.Equal(Path.Combine("lib", "Doors"), read.ParentFolderName);

            File.WriteAllText(door, Door("1000"));
            File.SetLastWriteTime(door, DateTime.Now.AddDays(1));
            // A new instance must read the preview folder back from the configuration saved by the
            // add, since that configuration was deleted at the start.
            using (var form = new EvriTra.Revit.SmartBrowser.Forms.FormBrowserOptions(uiApp))
            {
                form.InitializeBrowserOptions();
                Assert.Equal(previews, Combo(form, "comboBoxPNGDWF").Text);
                form.Show();
                var outOfSync = (System.Windows.Forms.Control)form.GetType().GetField("pictureBoxSynchronize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                // After Show, the synchronize sign is visible because the door file is newer than
                // the library's record.
                Assert.True(outOfSync.Visible);
                AnsweringMessages(() => Click(form, "buttonUpdate_Click"));
                // Update brings the library up to date, and the sign is hidden again.
                Assert.False(outOfSync.Visible);
            }
            var synchronized = ReadLibrary(library);
            Assert.Equal("1000", Width(synchronized));
            // RootFolder, ParentFolderName and FolderName are compared together. A synchronize
            // that rebuilt any of them from a different base would fail here.
            Assert.Equal(new[] { read.RootFolder, read.ParentFolderName, read.FolderName },
                new[] { synchronized.Family.Single().RootFolder, synchronized.Family.Single().ParentFolderName, synchronized.Family.Single().FolderName });
        }
    }
}

/*
 * Exercises the forms and helpers behind the browser without showing any window. The general
 * configuration form saves its start-up option to the settings file, and that option must read
 * back through the private start-up reader. The project family browser builds a category, family
 * and type tree from an opened project. The search manager filters an in-memory family list by
 * field and condition, and the common functions group library paths by folder and collect family
 * files. Tests that touch the shared settings file run through WithSettingsFile, which puts the
 * file back afterwards. Project and family files are small XML texts written into fresh temp
 * folders.
 */
using System.Reflection;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.Applications;
using EvriTra.Revit.SmartBrowser.Forms;
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.Revit.SmartBrowser.Search;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.AppDomainUtils;
using Xunit;
using CommonFunctionsClass = EvriTra.Revit.SmartBrowser.CommonFunctions.CommonFunctions;

namespace EvriTra.SmartBrowser.Tests.Forms002
{
    /// <summary>
    /// The part 002 forms' jobs, driven through their own code without showing the windows, and
    /// the rules beneath them.
    /// </summary>
    public class Forms002Tests
    {
        /// <summary>
        /// Evaluated on each access. Combined with a file name, it gives the same file the forms
        /// and the start-up read, so tests writing there change the settings other runs see.
        /// </summary>
        private static string SettingsFolder =>
            ApplicationData.GetFolderPath(Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90);

        /// <summary>
        /// Creates any missing parent folders first, so a name with subfolders such as
        /// "Libraries/Doors.xml" works. Returns the full path for later asserts.
        /// </summary>
        private static string WriteFile(string folder, string name, string text)
        {
            var path = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// A new folder on each call, with the "N" format giving the GUID without dashes, so tests
        /// never see each other's files. The folder is not removed here.
        /// </summary>
        private static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "forms002-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs the test with the settings file put aside, and puts it back afterwards.
        /// </summary>
        private static void WithSettingsFile(string fileName, Action test)
        {
            var path = Path.Combine(SettingsFolder, fileName);
            // Null means no file existed; the finally block then deletes whatever the test wrote
            // instead of restoring it.
            var saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                // Deleting first makes the test start from the form's defaults. File.Delete does
                // nothing when the file is absent.
                File.Delete(path);
                test();
            }
            finally
            {
                // Runs even when an assertion throws, so a failing test still leaves the settings
                // as it found them.
                if (saved != null) File.WriteAllText(path, saved); else File.Delete(path);
            }
        }

        [Fact]
        public void GeneralConfiguration_SavesTheOptionTheStartUpReads_AndAnUnreadableFileGivesTheDefault()
        {
            WithSettingsFile(SBGlobalConstants.File_GeneralConfigurationFile, () =>
            {
                // Reflection reaches the private static reader that the start-up uses. Calling it
                // checks that the form and the start-up agree on the file's format.
                var readByStartUp = typeof(StartUp).GetMethod("ReadGeneralConfigFile", BindingFlags.NonPublic | BindingFlags.Static);

                using (var form = new FormGeneralConfiguration())
                {
                    // With the file deleted, the option starts as false.
                    Assert.False(form.StartExternalSmartBrowserAutomaticaly);
                    form.StartExternalSmartBrowserAutomaticaly = true;
                    Assert.True(form.SaveConfiguration());
                }
                // A second instance reads the file again, showing the value was written to disk
                // and not only held by the first form.
                using (var form = new FormGeneralConfiguration())
                {
                    Assert.True(form.StartExternalSmartBrowserAutomaticaly);
                }
                // The reader is invoked with false as its only argument and must return the saved
                // true.
                Assert.True((bool)readByStartUp.Invoke(null, new object[] { false }));

                // A file that is not XML must not throw; the form falls back to the default false.
                File.WriteAllText(Path.Combine(SettingsFolder, SBGlobalConstants.File_GeneralConfigurationFile), "not xml");
                using (var form = new FormGeneralConfiguration())
                {
                    Assert.False(form.StartExternalSmartBrowserAutomaticaly);
                }
            });
        }

        [Fact]
        public void ProjectFamilyBrowser_ShowsTheProjectsFamiliesByCategoryWithTheirTypes_AndNeedsAProject()
        {
            var folder = NewFolder();
            // Three element types, two of which share the Basic Wall family under Walls. They are
            // written out of order, so the tree must sort them.
            var project = WriteFile(folder, "Project1.rvt",
                "<RevitDocument Kind=\"Project\">" +
                "<ElementType Name=\"Generic 200\" FamilyName=\"Basic Wall\" CategoryId=\"-2000011\" Category=\"Walls\" />" +
                "<ElementType Name=\"900 x 2100\" FamilyName=\"Single Door\" CategoryId=\"-2000023\" Category=\"Doors\" />" +
                "<ElementType Name=\"Exterior 300\" FamilyName=\"Basic Wall\" CategoryId=\"-2000011\" Category=\"Walls\" />" +
                "</RevitDocument>");
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());

            // Core run with the ProjectFamilyBrowser action while no document is open must end
            // with Result.Failed.
            var withoutProject = new EvriTra.Revit.SmartBrowser.Core.Core { uiApp = uiApp, action = "ProjectFamilyBrowser", actionParam = "" };
            withoutProject.Start();
            Assert.Equal(Result.Failed, withoutProject.Result);

            uiApp.OpenAndActivateDocument(project);
            using (var form = new FormProjectFamilyBrowser(uiApp))
            {
                // Flattens the three-level tree into strings shaped "Category: Family (Type,
                // Type)" so the whole tree can be compared in one assertion.
                var tree = form.TreeViewFamilies.Nodes.Cast<System.Windows.Forms.TreeNode>()
                    .Select(c => c.Text + ": " + string.Join("; ", c.Nodes.Cast<System.Windows.Forms.TreeNode>()
                        .Select(f => f.Text + " (" + string.Join(", ", f.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(t => t.Text)) + ")")));
                // Categories and types come out sorted: Doors before Walls, and Exterior 300
                // before Generic 200, although the file lists them the other way round.
                Assert.Equal(new[] { "Doors: Single Door (900 x 2100)", "Walls: Basic Wall (Exterior 300, Generic 200)" }, tree);
            }
        }

        /// <summary>
        /// Each tuple adds one type carrying a single parameter, given as type name, parameter name
        /// and value. Path is the family name plus ".rfa".
        /// </summary>
        private static oFamily Family(string name, string version, params (string type, string parameter, string value)[] types)
        {
            var family = new oFamily { FamilyName = name, Version = version, Path = name + ".rfa" };
            foreach (var type in types)
            {
                family.Types.Add(new oType { Name = type.type, Parameters = new List<ParameterData> { new ParameterData(type.parameter, type.value, false, false) } });
            }
            return family;
        }

        /// <summary>
        /// The three And arguments stay null for a search with a single condition.
        /// </summary>
        private static List<string> Search(List<oFamily> families, string searchType, string condition, string text,
            string searchTypeAnd = null, string conditionAnd = null, string textAnd = null)
        {
            var request = new SearchRequestManager
            {
                SearchType = searchType, SearchCondition = condition, SearchText = text,
                SearchTypeAnd = searchTypeAnd, SearchConditionAnd = conditionAnd, SearchTextAnd = textAnd,
            };
            // The ?. keeps a null result from Search as null, which the last assertion uses to
            // show that nothing was found.
            return new SearchManager(families, request).Search()?.Select(f => f.FamilyName).ToList();
        }

        [Fact]
        public void Search_MatchesTheChosenFieldByTheCondition_BothConditionsMustHold_NoneFoundIsNull()
        {
            var families = new List<oFamily>
            {
                Family("Single Door", "2021", ("900 x 2100", "Width", "900"), ("800 x 2100", "Width", "800")),
                Family("Double Door", "2023", ("1800 x 2100", "Width", "1800")),
                Family("Casement Window", "2023", ("1200 x 1500", "Height", "1500 mm")),
            };

            // contains ignores case: "door" matches Single Door and Double Door, and the results
            // keep the list's order.
            Assert.Equal(new[] { "Single Door", "Double Door" }, Search(families, SBGlobalConstants.FamilyName, SBGlobalConstants.contains, "door"));
            // doesNotContain also ignores case, so "DOOR" excludes both doors.
            Assert.Equal(new[] { "Casement Window" }, Search(families, SBGlobalConstants.FamilyName, SBGlobalConstants.doesNotContain, "DOOR"));
            // Only Double Door has a type name starting with "1800".
            Assert.Equal(new[] { "Double Door" }, Search(families, SBGlobalConstants.FamilyType, SBGlobalConstants.beginsWith, "1800"));
            // equals on parameter names ignores case, so "height" finds the window's Height
            // parameter.
            Assert.Equal(new[] { "Casement Window" }, Search(families, SBGlobalConstants.ParameterName, SBGlobalConstants.equals, "height"));
            // Numbers compare as numbers, also with a unit after them: 1800 and 1500 mm are above 1000, 900 and 800 are not.
            Assert.Equal(new[] { "Double Door", "Casement Window" }, Search(families, SBGlobalConstants.ParameterValue, SBGlobalConstants.isGreaterThan, "1000"));
            // endsWith "door" matches both doors, and the second condition, version below 2022,
            // leaves only Single Door at 2021.
            Assert.Equal(new[] { "Single Door" }, Search(families, SBGlobalConstants.FamilyName, SBGlobalConstants.endsWith, "door",
                SBGlobalConstants.VersionValue, SBGlobalConstants.isLessThan, "2022"));
            // No family is named exactly Sliding Door, and an empty result comes back as null
            // rather than an empty list.
            Assert.Null(Search(families, SBGlobalConstants.FamilyName, SBGlobalConstants.equals, "Sliding Door"));
        }

        [Fact]
        public void LibraryFiles_AreGroupedByFolder_MissingOnesLeftOut_AndFamilyFilesCollectedWithoutBackupsOrArchives()
        {
            var folder = NewFolder();
            var library = WriteFile(folder, "Libraries/Doors.xml", "<Families />");
            // Paths holds one existing library and two missing ones: one in the same folder, and
            // one in a folder that was never created.
            var configuration = new DataLoadConfigurationFields(library)
            {
                Paths = new List<string> { library, Path.Combine(folder, "Libraries", "Removed.xml"), Path.Combine(folder, "Other", "Gone.xml") },
            };

            var directoryFiles = CommonFunctionsClass.GetDirectoryFiles(configuration);

            // Keys are the parent folders in the order of Paths. A folder is kept even when every
            // file listed in it is missing.
            Assert.Equal(new[] { Path.Combine(folder, "Libraries"), Path.Combine(folder, "Other") }, directoryFiles.Keys);
            // Values are bare file names. Removed.xml is left out because the file does not exist.
            Assert.Equal(new[] { "Doors.xml" }, directoryFiles[Path.Combine(folder, "Libraries")]);
            Assert.Empty(directoryFiles[Path.Combine(folder, "Other")]);

            // Door.0001.rfa has the numbered form of a backup, and Old Door.rfa sits in an Archive
            // folder; the collection must skip both.
            var door = WriteFile(folder, "Families/Doors/Door.rfa", "<RevitDocument />");
            WriteFile(folder, "Families/Doors/Door.0001.rfa", "<RevitDocument />");
            WriteFile(folder, "Families/Archive/Old Door.rfa", "<RevitDocument />");
            HashSet<string> rfaFiles = null;
            string size = null;

            // Both values start null and are filled through ref. True means the collection
            // succeeded.
            Assert.True(CommonFunctionsClass.CollectRfaFilePathsFromRootPath(Path.Combine(folder, "Families"), ref rfaFiles, ref size));
            Assert.Equal(new[] { door }, rfaFiles);
            // The size is returned as a string; "0" for these few bytes of text.
            Assert.Equal("0", size);
        }
    }
}

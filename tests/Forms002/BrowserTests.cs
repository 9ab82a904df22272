/*
 * Builds a library in a fresh temp folder from two family files written as XML text, reads it with
 * `FamilyReader`, saves a configuration that names it as the current library and opens a project.
 * The tests then open the internal family browser and drive it through reflection, reading its
 * private controls and calling its private event handlers directly. `AnsweringMessages` closes the
 * message boxes that the handlers show, so the tests run without a user. The saved configuration
 * is shared application data, which is why these classes run in their own serialized collection.
 */
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.Revit.AcListView;
using EvriTra.Revit.SmartBrowser;
using BrowserApplications = EvriTra.Revit.SmartBrowser.Applications;
using EvriTra.Revit.SmartBrowser.Forms;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;
using EvriTra.Utilities.AppDomainUtils;
using Xunit;
using CommonFunctionsClass = EvriTra.Revit.SmartBrowser.CommonFunctions.CommonFunctions;

namespace EvriTra.SmartBrowser.Tests.Forms002
{
    /// <summary>
    /// The internal family browser on a library read from stand-in family files: tree, list,
    /// types and parameters, search, loading a type, the families browser window and reload mode.
    /// </summary>
    [Collection("Forms002 settings")]
    public class BrowserTests
    {
        /// <summary>
        /// The door's width is a parameter so that the reload test can place an older door whose
        /// 900 x 2100 type has a different width; the 800 x 2100 type is the same in every version.
        /// </summary>
        private static string DoorFile(string width) =>
            "<RevitDocument Kind=\"Family\" Name=\"Single Door\"><Category Id=\"-2000023\" Name=\"Doors\" />" +
            "<Parameter Name=\"Width\" StorageType=\"String\" /><Parameter Name=\"Height\" StorageType=\"String\" />" +
            "<Type Name=\"900 x 2100\"><Value Parameter=\"Width\">" + width + "</Value><Value Parameter=\"Height\">2100</Value></Type>" +
            "<Type Name=\"800 x 2100\"><Value Parameter=\"Width\">800</Value><Value Parameter=\"Height\">2100</Value></Type></RevitDocument>";

        private const string WindowFile =
            "<RevitDocument Kind=\"Family\" Name=\"Casement Window\"><Category Id=\"-2000014\" Name=\"Windows\" />" +
            "<Parameter Name=\"Height\" StorageType=\"String\" /><Type Name=\"1200 x 1500\"><Value Parameter=\"Height\">1500</Value></Type></RevitDocument>";

        /// <summary>
        /// Holds the paths and the application that `MakeLibrary` creates, for use by the tests.
        /// </summary>
        private sealed class Library
        {
            public string Folder, Door, Window, Project;
            public UIApplication UiApp;
        }

        /// <summary>
        /// Two families read into a library that the configuration names as the current one, and
        /// an open project.
        /// </summary>
        private static Library MakeLibrary()
        {
            // A new GUID in "N" format (32 hex digits without dashes) gives each call its own
            // folder, so tests never share files.
            var library = new Library { Folder = Path.Combine(Path.GetTempPath(), "forms002-browser-" + Guid.NewGuid().ToString("N")) };
            var root = Path.Combine(library.Folder, "Families");
            Directory.CreateDirectory(root);
            library.Door = Path.Combine(root, "Single Door.rfa");
            library.Window = Path.Combine(root, "Casement Window.rfa");
            File.WriteAllText(library.Door, DoorFile("900"));
            File.WriteAllText(library.Window, WindowFile);
            var xml = Path.Combine(library.Folder, "Library.xml");
            // The library XML starts with only the current XML version.
            File.WriteAllText(xml, "<Families><XmlInformation><Version>" + SBGlobalConstants.XML_Version + "</Version></XmlInformation></Families>");
            library.Project = Path.Combine(library.Folder, "Project.rvt");
            File.WriteAllText(library.Project, "<RevitDocument Kind=\"Project\" />");
            library.UiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());

            // Both values start as null and are filled in through `ref` by the collector with the
            // family paths and their size.
            HashSet<string> files = null;
            string size = null;
            CommonFunctionsClass.CollectRfaFilePathsFromRootPath(root, ref files, ref size);
            Assert.True(new FamilyReader(library.UiApp, xml, files, size, root, false, library.Folder).ReadFamilies());
            var configuration = new DataLoadConfigurationFields(xml);
            configuration.Paths.Add(xml);
            // Saving the configuration to application data is what lets a browser opened
            // afterwards find this library as the current one.
            ApplicationData.SerializeXml(configuration, SBGlobalConstants.File_XMLDataLoadConfigurationFile, Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90);
            // Opening the project gives the application an active document, which loading and
            // reloading need.
            library.UiApp.OpenAndActivateDocument(library.Project);
            return library;
        }

        /// <summary>
        /// Reads a private instance field by name; if the name is wrong, `GetField` returns null
        /// and the call throws.
        /// </summary>
        private static T Get<T>(object form, string field) =>
            (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Invokes a private instance method; exceptions thrown inside it arrive wrapped in a
        /// `TargetInvocationException`.
        /// </summary>
        private static void Call(object form, string method, params object[] arguments) =>
            form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, arguments);

        /// <summary>
        /// Event handlers are called with a null sender and empty event args, as a click would
        /// raise them.
        /// </summary>
        private static void Click(object form, string handler) => Call(form, handler, null, EventArgs.Empty);

        private static List<string> Listed(AcListView list) => list.Items.Select(i => i.Text).ToList();

        /// <summary>
        /// Maps the first cell of each row (the parameter name) to the second (its value); a name
        /// repeated in two rows would make `ToDictionary` throw.
        /// </summary>
        private static Dictionary<string, string> Grid(DataGridView grid) =>
            grid.Rows.Cast<DataGridViewRow>().ToDictionary(r => r.Cells[0].Value.ToString(), r => r.Cells[1].Value.ToString());

        /// <summary>
        /// Runs the action and answers every message box it shows with its first button (OK, or
        /// Yes), or with the button of the given place; the texts of the messages are returned.
        /// </summary>
        private static List<string> AnsweringMessages(Action action, int button = 0)
        {
            var messages = new List<string>();
            // A Windows Forms timer ticks on the UI thread, and the modal loop of a message box
            // keeps pumping messages, so the timer reaches a box while the action is still blocked
            // on it.
            using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    // The list is copied first because clicking a button closes the box and
                    // changes `OpenForms` during the loop.
                    foreach (var box in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        messages.Add(string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text)));
                        // Buttons are ordered left to right and `button` of them are skipped, so 0
                        // picks the first and 1 the second; if there is no button at that place,
                        // the box is closed instead.
                        var first = box.Controls.OfType<Button>().OrderBy(b => b.Left).Skip(button).FirstOrDefault();
                        if (first != null) first.PerformClick(); else box.Close();
                    }
                };
                timer.Start();
                // The timer stops when it is disposed after the action returns, so boxes opened
                // later are not answered.
                action();
            }
            return messages;
        }

        [Fact]
        public void Browser_ShowsTheLibraryByCategory_TheFamilysTypesAndValues_FindsAndLoadsATypeIntoTheProject()
        {
            var library = MakeLibrary();
            using (var form = new InternalFamilyLoadAndSearchForm(library.UiApp, false))
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();

                var tree = Get<TreeView>(form, "treeViewFamilies");
                var root = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "Doors", "Windows" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));

                // Selecting the Doors category node lists only the door family.
                Call(form, "treeViewFamilies_AfterSelect", tree, new TreeViewEventArgs(root.Nodes[0]));
                var list = Get<AcListView>(form, "acListView1");
                Assert.Equal(new[] { "Single Door" }, Listed(list));

                // Selecting the family fills the type list in sorted order, and the grid shows the
                // values of 800 x 2100 first; choosing 900 x 2100 refreshes the grid.
                list.SelectItem(list.Items[0]);
                System.Windows.Forms.Application.DoEvents();
                var types = Get<ComboBox>(form, "comboBoxType");
                Assert.Equal(new[] { "800 x 2100", "900 x 2100" }, types.Items.Cast<object>().Select(t => t.ToString()));
                var grid = Get<DataGridView>(form, "dataGridViewParameters");
                Assert.Equal("800", Grid(grid)["Width"]);
                types.SelectedItem = "900 x 2100";
                Assert.Equal("900", Grid(grid)["Width"]);

                // Only the selected type is loaded into the active project, which shows as one
                // family symbol.
                Click(form, "buttonLoadType_Click");
                var loaded = new FilteredElementCollector(library.UiApp.ActiveUIDocument.Document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>();
                Assert.Equal(new[] { "Single Door: 900 x 2100" }, loaded.Select(s => s.Family.Name + ": " + s.Name));

                Get<TextBox>(form, "textBoxSearch").Text = "window";
                // With search-all checked, the search runs over the whole library instead of the
                // selected category.
                Get<CheckBox>(form, "checkBoxSearchAll").Checked = true;
                Click(form, "buttonSearch_Click");
                Assert.Equal(new[] { "Casement Window" }, Listed(list));
                Get<TextBox>(form, "textBoxSearch").Text = "sliding";
                // A search with no match shows one message and leaves the previous result in the
                // list.
                Assert.Single(AnsweringMessages(() => Click(form, "buttonSearch_Click")));
                Assert.Equal(new[] { "Casement Window" }, Listed(list));
                form.Close();
            }
        }

        [Fact]
        public void FamiliesBrowser_OpensInAWindowOfItsOwn_OnceAtATime_AndIsClosedAtShutdown()
        {
            var library = MakeLibrary();
            var core = new EvriTra.Revit.SmartBrowser.Core.Core { uiApp = library.UiApp, action = "FamilyBrowser", actionParam = "" };
            // The families-browser action stores the shown window in a static property; a second
            // start reuses that window instead of opening another.
            core.Start();
            var window = BrowserApplications.Utilities.FamilyBrowserForm;
            System.Windows.Forms.Application.DoEvents();
            Assert.Equal(Result.Succeeded, core.Result);
            Assert.True(window.Visible);
            Assert.IsType<InternalFamilyLoadAndSearchForm>(window);

            new EvriTra.Revit.SmartBrowser.Core.Core { uiApp = library.UiApp, action = "FamilyBrowser", actionParam = "" }.Start();
            Assert.Same(window, BrowserApplications.Utilities.FamilyBrowserForm);

            // Shutdown disposes the window and clears the static property, so the next start would
            // open a new one.
            BrowserApplications.Utilities.FamilyBrowserFormShutDown();
            Assert.True(window.IsDisposed);
            Assert.Null(BrowserApplications.Utilities.FamilyBrowserForm);
        }

        [Fact]
        public void ReloadMode_ListsTheFamiliesThatDifferFromTheProjects_AndReloadsThem()
        {
            var library = MakeLibrary();
            var project = library.UiApp.ActiveUIDocument.Document;
            // The project holds an older door (another width) and the same window.
            var olderDoor = Path.Combine(library.Folder, "older", "Single Door.rfa");
            Directory.CreateDirectory(Path.GetDirectoryName(olderDoor));
            File.WriteAllText(olderDoor, DoorFile("850"));
            using (var transaction = new Transaction(project))
            {
                transaction.Start("load");
                // The door is loaded from a copy whose width is 850 and the window from the
                // library's own file, so only the door differs from the library.
                project.LoadFamily(olderDoor, out Family _);
                project.LoadFamily(library.Window, out Family _);
                transaction.Commit();
            }

            // A fresh application has no open project, so the reload command fails.
            var withoutProject = new EvriTra.Revit.SmartBrowser.Core.Core
            {
                uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()),
                action = "CommandUpdateFamiliesFromLibraryWithSmartFamilyBrowser",
                actionParam = "",
            };
            withoutProject.Start();
            Assert.Equal(Result.Failed, withoutProject.Result);

            using (var form = new InternalFamilyLoadAndSearchForm(library.UiApp, false) { FamilyReloadMode = true })
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                var tree = Get<TreeView>(form, "treeViewFamilies");
                var root = tree.Nodes.Cast<TreeNode>().Single();
                // In reload mode the tree holds only the categories of families that differ from
                // the project's, so Windows is missing and the reload button is visible.
                Assert.Equal(new[] { "Doors" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.True(Get<Button>(form, "buttonReload").Visible);

                Call(form, "treeViewFamilies_AfterSelect", tree, new TreeViewEventArgs(root));
                Assert.Equal(new[] { "Single Door" }, Listed(Get<AcListView>(form, "acListView1")));
                // No to overwriting the values reloads the door and keeps the project's width.
                Assert.Single(AnsweringMessages(() => Click(form, "buttonReload_Click"), 1));
                Assert.Equal("850", DoorWidth(project));
                // The first button (Yes) overwrites the values, so after closing the form the
                // door's width is the library's 900.
                Assert.Single(AnsweringMessages(() => Click(form, "buttonReload_Click")));
                form.Close();
            }

            Assert.Equal("900", DoorWidth(project));
        }

        private static string DoorWidth(Document project)
        {
            // `Single` throws unless exactly one 900 x 2100 type of the door exists in the
            // project, so a reload that duplicated the type would fail here.
            var door = new FilteredElementCollector(project).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Single(s => s.Family.Name == "Single Door" && s.Name == "900 x 2100");
            return door.Parameters.Single(p => p.Definition.Name == "Width").AsString();
        }
    }
}

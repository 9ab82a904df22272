/*
 * Opens the DWFX viewer form with a caption string and file entries, shows it, and checks the
 * captions, the file and section lists, the viewer's source and the status file the form writes.
 * The first argument holds the form text, label and button captions joined by +++++. The rest are
 * one local path, one web address and the local path again, and the file list is expected to hold
 * each name once. Changing the selected file is expected to reload the viewer and its section
 * list.
 */
using System.IO;
using System.Windows.Forms;
using EvriTra.Revit.DwfxViewer.Forms;
using ExpressViewerDll;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.DwfxViewer
{
    public class DwfFormTests
    {
        [Fact]
        public void DwfForm_TakesCaptionsAndListsTheFilesAndSectionsItShows()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Door.dwfx"), "");
            // The local path is handed over with backslashes, the form of path this test gives the
            // form.
            string doorPath = folder.Replace('/', '\\') + "\\Door.dwfx";
            string windowAddress = "http://127.0.0.1/library/Window.dwfx";

            using var form = new DwfForm(new[] { "Viewer+++++File:+++++View:+++++Close", doorPath, windowAddress, doorPath });
            Assert.Equal("Viewer", form.Text);
            Assert.Equal("File:", Find<Label>(form, "labelSelectDWFXFile").Text);
            Assert.Equal("Close", Find<Button>(form, "buttonClose").Text);

            form.Show();
            // Pumps pending window messages so the form's show handling runs before the checks.
            Application.DoEvents();

            var files = Find<ComboBox>(form, "comboBoxDWFXFileSelection");
            var views = Find<ComboBox>(form, "comboBoxViews");
            var viewer = (IAdECompositeViewer)form.AxCExpressViewerControl1.ECompositeViewer;
            Assert.True(form.VIEWEROK);
            Assert.Equal(new object[] { "Door", "Window" }, files.Items.Cast<object>());
            Assert.Equal(doorPath, viewer.SourcePath);
            Assert.Equal(new object[] { "Door" }, views.Items.Cast<object>());
            string status = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "EvriTra", "SmartBrowser", "DWFXViewerStatus.xml");
            // The status file in the roaming application data folder is expected to record a true
            // value once the viewer has loaded.
            Assert.Contains("<Value>true</Value>", File.ReadAllText(status));

            files.SelectedIndex = 1;
            Assert.Equal(windowAddress, viewer.SourcePath);
            Assert.Equal(new object[] { "Window" }, views.Items.Cast<object>());

            // A file that is gone leaves the viewer empty.
            File.Delete(Path.Combine(folder, "Door.dwfx"));
            files.SelectedIndex = 0;
            Assert.Equal("", viewer.SourcePath);
            Directory.Delete(folder);
        }

        /// <summary>
        /// Searches the form's whole control tree by name and requires exactly one match.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control =>
            (T)form.Controls.Find(name, true).Single();
    }
}

/*
 * Tests the saved versions of a Modify Families job. An edit saved with SaveAs becomes a version
 * file next to the job file, while the job file keeps its old values. Picking the original or the
 * version in the editor's combo box loads those families again. A second test builds a job folder
 * by hand to check which files count as versions. It also checks how the version and job delete
 * calls clear the folder.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Modify002
{
    /// <summary>
    /// XML versions of a job: a version keeps the job's families as they were saved, and picking a
    /// version (or the original) in the editor shows those families again.
    /// </summary>
    [Collection("Modify002")]
    public class JobVersionTests
    {
        /// <summary>
        /// Puts the given column's cell of the row with that type name into edit mode, types the
        /// value and commits it. First throws if no row has the name; the edit results are not
        /// asserted here.
        /// </summary>
        private static void Edit(FormModifyFamilies form, string typeName, string column, string value)
        {
            DataGridView grid = form.bidBrowser.dataGridView;
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[SBGlobalConstants.ColumnName_TypeName].Value == typeName).Cells[column];
            grid.BeginEdit(false);
            grid.EditingControl.Text = value;
            grid.EndEdit();
        }

        /// <summary>
        /// Reads a parameter of the family's first type from the editor's in-memory families.
        /// Single throws on a missing or duplicated family or parameter.
        /// </summary>
        private static string Value(FormModifyFamilies form, string familyName, string parameterName)
        {
            return form.bidBrowser.UserFamilies.Family.Single(f => f.FamilyName == familyName).Types.First().Parameters.Single(p => p.ParameterName == parameterName).ParameterValue;
        }

        [Fact]
        public void SavedVersion_KeepsTheChange_AndTheOriginalOrTheVersionIsShownAgainWhenPicked()
        {
            string libraryPath = ModifyJobTests.Library(out Families library);
            SavedJob job = FormModifyFamilies.CreateJob(library, libraryPath, "Job" + System.Guid.NewGuid().ToString("N").Substring(0, 6));
            // No application is passed, since this test only edits and saves job XML.
            using (FormModifyFamilies form = FormModifyFamilies.OpenSavedJob(null, job))
            {
                form.Show();
                Edit(form, "800", "Material Note", "Walnut");
                form.XmlController.XmlInformation.PersonModified = "Bob";
                // SaveAs writes the edited families, including the PersonModified just set, as a
                // new version file.
                form.XmlController.SaveAs();

                // Exactly one version file exists in the job folder after one save.
                string version = Assert.Single(SavedJobsData.GetAllBackUpFiles(Path.GetDirectoryName(job.JobOriginalFilePath)));
                Assert.Equal(version, SavedJobsData.GetLatestFileofSavedJob(Path.GetDirectoryName(job.JobOriginalFilePath), job.JobName));
                // The version is read back from disk to prove the edit and the author were
                // written, not just kept in memory.
                Families saved = FamiliesUtils.OpenFamiliesLibraryFromPath(version, false);
                Assert.Equal("Walnut", saved.Family.Single(f => f.FamilyName == "DoorB").Types[0].Parameters.Single(p => p.ParameterName == "Material Note").ParameterValue);
                Assert.Equal("Bob", saved.XmlInformation.PersonModified);
                // The job file itself is unchanged until the job is saved over it.
                Assert.Equal("Oak", FamiliesUtils.OpenFamiliesLibraryFromPath(job.JobOriginalFilePath, false).Family.Single(f => f.FamilyName == "DoorB").Types[0].Parameters.Single(p => p.ParameterName == "Material Note").ParameterValue);

                ComboBox versions = form.XmlController.ComboBoxSaved;
                versions.SelectedIndex = 0; // the original job file
                Assert.Equal("Oak", Value(form, "DoorB", "Material Note"));
                // Versions are listed in the combo box by file name without extension.
                versions.SelectedItem = Path.GetFileNameWithoutExtension(version);
                Assert.Equal("Walnut", Value(form, "DoorB", "Material Note"));
                form.Close();
            }
        }

        [Fact]
        public void Versions_AreTheFilesNamedBySaveTime_AndDeletingTheJobLeavesItsOtherFiles()
        {
            // A fresh temp folder holds a job file, two timestamp-named version files, a settings
            // folder named like the first version, and an unrelated notes file.
            string folder = Path.Combine(Path.GetTempPath(), "m002_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "2024-01-02_10-11-12"));
            File.WriteAllText(Path.Combine(folder, "Job.xml"), "<Families />");
            File.WriteAllText(Path.Combine(folder, "2024-01-02_10-11-12.xml"), "<Families />");
            File.WriteAllText(Path.Combine(folder, "2024-01-03_09-00-00.xml"), "<Families />");
            File.WriteAllText(Path.Combine(folder, "notes.xml"), "<Notes />");

            // Only the timestamp-named files count as versions, earlier first. Job.xml, notes.xml
            // and the folder are left out.
            Assert.Equal(new[] { "2024-01-02_10-11-12.xml", "2024-01-03_09-00-00.xml" }, SavedJobsData.GetAllBackUpFiles(folder).Select(Path.GetFileName));
            // A missing folder gives an empty list rather than an error.
            Assert.Empty(SavedJobsData.GetAllBackUpFiles(Path.Combine(folder, "missing")));

            // Deleting a version takes its settings folder with it.
            SavedJobsData.DeleteAllByFileName(Path.Combine(folder, "2024-01-02_10-11-12.xml"));
            Assert.False(Directory.Exists(Path.Combine(folder, "2024-01-02_10-11-12")));

            // Deleting the job removes Job.xml and the remaining version; notes.xml, which is
            // neither, stays.
            SavedJobsData.DeleteAllTopFilesofSavedJob(folder, "Job");
            Assert.Equal(new[] { "notes.xml" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        }
    }
}

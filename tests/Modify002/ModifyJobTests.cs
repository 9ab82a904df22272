/*
 * Tests the Modify Families job lifecycle on a small door library. It covers creating a job and
 * its saved-jobs entry, and opening the editor with one table row per type. It also covers typing
 * a value into the grid and deleting the last saved job from the selection dialog. The static
 * helpers build the library for every test in the collection: DoorA has types 900 and 1000, DoorB
 * has type 800. Each type's Width equals its name, Material Note is Oak, and Manufacturer ACME is
 * a family-level parameter.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Modify002
{
    /// <summary>
    /// The family editor's jobs on a small library of two door families (two types and one type),
    /// each case in a job of its own name. The editor keeps the open job in statics, so the cases run one
    /// after another.
    /// </summary>
    [Collection("Modify002")]
    public class ModifyJobTests
    {
        /// <summary>
        /// Double parameters get the length spec and all others get text; every parameter goes into
        /// the Data group.
        /// </summary>
        internal static ParameterData Parameter(string name, string value, StorageType storageType)
        {
            return new ParameterData(name, value, false, false)
            {
                BuiltInStorageType = storageType,
                BuiltInParameterType = storageType == StorageType.Double ? SpecTypeId.Length : SpecTypeId.String.Text,
                BuiltInParamGroup = GroupTypeId.Data,
                ParameterGroup = "Data"
            };
        }

        internal static oFamily Family(string folder, string name, params string[] typeNames)
        {
            // The family file path is the library folder plus name.rfa, so a test can write a file
            // there.
            oFamily family = new oFamily { FamilyName = name, Category = "Doors", CategoryID = -2000023, FolderName = "Doors", Path = Path.Combine(folder, name + ".rfa") };
            foreach (string typeName in typeNames)
            {
                family.Types.Add(new oType { Name = typeName, Parameters = new List<ParameterData> { Parameter("Width", typeName, StorageType.Double), Parameter("Material Note", "Oak", StorageType.String) } });
            }
            // Manufacturer is added at family level, not per type; the editor still shows it on
            // every type row.
            family.FamilyParameters.Add(Parameter("Manufacturer", "ACME", StorageType.String));
            return family;
        }

        /// <summary>
        /// Writes the library to a new temp folder under a random file name and returns the file
        /// path. The deserialized object comes back through the out parameter, so a test can change
        /// it before creating a job.
        /// </summary>
        internal static string Library(out Families library)
        {
            string folder = Path.Combine(Path.GetTempPath(), "m002_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            library = new Families
            {
                XmlInformation = new XmlInformation { Version = SBGlobalConstants.XML_Version, CompanyName = "ACME", PersonCreated = "Ann" },
                Family = new List<oFamily> { Family(folder, "DoorA", "900", "1000"), Family(folder, "DoorB", "800") }
            };
            string path = Path.Combine(folder, "Doors" + System.Guid.NewGuid().ToString("N").Substring(0, 6) + ".xml");
            ApplicationData.SerializeXmlWithPath(library, path);
            return path;
        }

        [Fact]
        public void NewJob_IsWrittenListedAndOpensTheEditorWithOneRowPerType()
        {
            string libraryPath = Library(out Families library);
            // CreateJob writes the job's own file and adds the job to the saved-jobs list. The
            // library path is kept as the job's original file.
            SavedJob job = FormModifyFamilies.CreateJob(library, libraryPath, "Job" + System.Guid.NewGuid().ToString("N").Substring(0, 6));

            Assert.True(File.Exists(job.JobOriginalFilePath));
            Assert.Contains(SavedJobsData.GetExistingSavedJobs().SavedJobs, j => j.JobName == job.JobName && j.JobOriginalFilePath == job.JobOriginalFilePath);
            Assert.Equal(libraryPath, job.OriginalFilePath);

            // No application is needed to open the job and fill the editor table.
            using (FormModifyFamilies form = FormModifyFamilies.OpenSavedJob(null, job))
            {
                DataTable table = form.bidBrowser._dataTable;
                // Sorting removes any dependence on row order; as text, "1000" < "800" < "900".
                Assert.Equal(new[] { "1000", "800", "900" }, table.Rows.Cast<DataRow>().Select(r => (string)r[SBGlobalConstants.ColumnName_TypeName]).OrderBy(n => n));
                // Every type shows the family parameter of its family.
                Assert.All(table.Rows.Cast<DataRow>(), r => Assert.Equal("ACME", r["Manufacturer"]));
                // Every type starts with Oak, so row 0 shows Oak whichever type it holds.
                Assert.Equal("Oak", table.Rows[0]["Material Note"]);
            }
        }

        [Fact]
        public void ValueTypedInTheGrid_ChangesTheJobsParameterAndMarksItChanged()
        {
            string libraryPath = Library(out Families library);
            SavedJob job = FormModifyFamilies.CreateJob(library, libraryPath, "Job" + System.Guid.NewGuid().ToString("N").Substring(0, 6));
            using (FormModifyFamilies form = FormModifyFamilies.OpenSavedJob(null, job))
            {
                form.Show();
                DataGridView grid = form.bidBrowser.dataGridView;
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[SBGlobalConstants.ColumnName_TypeName].Value == "800");
                DataGridViewCell cell = row.Cells["Material Note"];
                grid.CurrentCell = cell;
                Assert.True(grid.BeginEdit(false));
                grid.EditingControl.Text = "Walnut";
                Assert.True(grid.EndEdit());

                oType type = form.bidBrowser.UserFamilies.Family.Single(f => f.FamilyName == "DoorB").Types.Single();
                ParameterData note = type.Parameters.Single(p => p.ParameterName == "Material Note");
                Assert.Equal("Walnut", note.ParameterValue);
                // The edit marks the parameter's state as a changed value, besides storing the
                // text.
                Assert.True(note.parameterState.changedValue);
                // The other family's types keep their value and are not marked.
                Assert.All(form.bidBrowser.UserFamilies.Family.Single(f => f.FamilyName == "DoorA").Types.SelectMany(t => t.Parameters), p => Assert.Null(p.parameterState));
                // The change is logged in the job's description as "family : type : parameter =
                // value".
                Assert.Contains("DoorB : 800 : Material Note = Walnut", form.XmlController.XmlInformation.ModificationDescription);
                form.Close();
            }
        }

        [Fact]
        public void DeletingTheLastSavedJob_RemovesItsFolderAndEntry_AndTheListShowsItNoMore()
        {
            // The saved-jobs file is reset first, so the job created next is the only entry. This
            // lets Single find its row and lets the list be empty after deletion.
            ApplicationData.SerializeXml(new SavedJobsData(), SBGlobalConstants.File_SavedJobs);
            string libraryPath = Library(out Families library);
            SavedJob job = FormModifyFamilies.CreateJob(library, libraryPath, "Job" + System.Guid.NewGuid().ToString("N").Substring(0, 6));
            // These flags live outside the handler because it is called again for each dialog and
            // for each repeat of the same one.
            bool started = false, deleted = false;
            int listed = -1;
            List<string> headers = null;
            Exception error = null;
            // The list of saved jobs (its column headers read): the job is ticked and deleted (answering Yes), then the rows left are counted.
            Ops002.Dialogs.Run(FormModifyFamilies.SelectSavedJob, form =>
            {
                // Any dialog other than the job list is the delete confirmation; its Yes button is
                // found by text with the & mnemonic removed.
                if (!(form is FormSelectItem selectItem))
                {
                    form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick();
                    return true;
                }
                // On the first call the visible headers are recorded and the single job row is
                // ticked for deletion.
                if (!started)
                {
                    started = true;
                    headers = selectItem.dataGrid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText).ToList();
                    selectItem.dataGrid.GetDataGridViewRows().Single().Cells[SBGlobalConstants.ColumnName_Select].Value = true;
                    // The private delete handler is called through reflection after the current
                    // handler returns. An exception is kept through its InnerException, since
                    // Invoke wraps it.
                    selectItem.BeginInvoke((Action)(() =>
                    {
                        try { typeof(FormSelectItem).GetMethod("buttonDelete_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(selectItem, new object[] { null, EventArgs.Empty }); }
                        catch (Exception exception) { error = exception.InnerException; }
                        deleted = true;
                    }));
                }
                // The handler returns true while the delete is pending; once it has run, it counts
                // the rows left and returns false.
                if (!deleted)
                    return true;
                listed = selectItem.dataGrid.GetDataGridViewRows().Count();
                return false;
            });

            Assert.Null(error);
            // Deleting the job removes its whole folder, not just the job file.
            Assert.False(Directory.Exists(Path.GetDirectoryName(job.JobOriginalFilePath)));
            Assert.Empty(SavedJobsData.GetExistingSavedJobs().SavedJobs);
            Assert.Equal(0, listed);
            // The first visible column is the tick column, whose header is a single space.
            Assert.Equal(new[] { " ", "Original File Name", "Name", "Date", "Modification Run Date" }, headers);
        }
    }
}

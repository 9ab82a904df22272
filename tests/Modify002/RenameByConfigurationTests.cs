/*
 * Exercises renaming types through a naming rule and collecting the library's parameters. The
 * first test rewrites DoorA's file with two types that share Width and opens a saved modify job.
 * It selects DoorA's type-name cells, answers the naming dialog by adding Width with the mark W,
 * and checks the new names in the grid. It then runs the modification and reads the family file
 * back from disk. The second test checks that the collected library parameters hold Manufacturer
 * once and Width once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.Forms;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.DAL.LibraryReaders.LibraryControllers;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Tests.Ops002;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace EvriTra.SmartBrowser.Tests.Modify002
{
    /// <summary>
    /// Parameters of one name on several types or families are one parameter: the rename rule is
    /// offered for two types and renames them in the family file, and the Sort and Mark list names a
    /// shared parameter once.
    /// </summary>
    [Collection("Modify002")]
    public class RenameByConfigurationTests
    {
        [Fact]
        public void RenameByRuleOnTwoTypes_EndsWithTheRenamedTypesInTheFamilyFile()
        {
            string libraryPath = ModifyJobTests.Library(out Families library);
            oFamily doorA = library.Family.Single(f => f.FamilyName == "DoorA");
            // Both types carry a Width value, 900 and 1000, so Width is common to the selection,
            // and the rule W plus Width yields W900 and W1000.
            File.WriteAllText(doorA.Path, "<RevitDocument Kind=\"Family\"><Category Id=\"-2000023\" Name=\"Doors\" /><Parameter Name=\"Width\" StorageType=\"Double\" />"
                + "<Type Name=\"900\"><Value Parameter=\"Width\">900</Value></Type><Type Name=\"1000\"><Value Parameter=\"Width\">1000</Value></Type></RevitDocument>");
            // The job name takes the first six hex characters of a GUID, so jobs saved by
            // different runs get different names.
            SavedJob job = FormModifyFamilies.CreateJob(library, libraryPath, "Job" + Guid.NewGuid().ToString("N").Substring(0, 6));
            using (FormModifyFamilies form = FormModifyFamilies.OpenSavedJob(new UIApplication(new RevitApplication()), job))
            {
                form.Show();
                DataGridView grid = form.bidBrowser.dataGridView;
                grid.ClearSelection();
                // Only the TypeName cells of DoorA rows are selected, so the rename acts on
                // DoorA's two types and on nothing else in the grid.
                grid.Rows.Cast<DataGridViewRow>().Where(r => (string)r.Cells[SBGlobalConstants.ColumnName_FamilyName].Value == "DoorA").ToList().ForEach(r => r.Cells[SBGlobalConstants.ColumnName_TypeName].Selected = true);
                List<string> closed = new List<string>();
                // The handler answers only FormNamingConfiguration. Any other modal window is
                // closed and its title goes into closed, which the assert below requires to stay
                // empty.
                Dialogs.Run(() => EditorMenuTests.Menu(form.bidBrowser, "menuItemRenameTypeNameByConfiguration_Click"), dialog =>
                {
                    if (!(dialog is FormNamingConfiguration naming))
                        return false;
                    ListBox parameters = Dialogs.Control<ListBox>(naming, "listBoxParameters");
                    parameters.ClearSelected();
                    // FindIndex gives -1 when no item reads Width, and setting SelectedIndex to -1
                    // leaves nothing selected; the check below catches that case.
                    parameters.SelectedIndex = parameters.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Width");
                    // Without Width among the common parameters the form is closed and the case fails.
                    if (parameters.SelectedIndex < 0)
                        return false;
                    Dialogs.Control<Button>(naming, "buttonAddItem").PerformClick();
                    // Row 0 of the mark grid is the item just added for Width, and cell 1 receives
                    // W, the prefix seen in W900.
                    Dialogs.Control<DataGridView>(naming, "dataGridViewMark").Rows[0].Cells[1].Value = "W";
                    Dialogs.Control<Button>(naming, "buttonOk").PerformClick();
                    return true;
                }, closed);
                Assert.Empty(closed);
                // The default string order compares character by character, so W1000 comes before
                // W900 because '1' sorts before '9'.
                Assert.Equal(new[] { "W1000", "W900" }, grid.Rows.Cast<DataGridViewRow>().Where(r => (string)r.Cells[SBGlobalConstants.ColumnName_FamilyName].Value == "DoorA").Select(r => (string)r.Cells[SBGlobalConstants.ColumnName_TypeName].Value).OrderBy(n => n));

                // Every dialog raised while the families are modified is closed by answering
                // false; the result of the run is then judged from the file alone.
                Dialogs.Run(() => { Dialogs.Control<Button>(form, "buttonModifyFamilies").PerformClick(); return 0; }, dialog => false);
                form.Close();
            }

            // A new application instance opens the file from disk, so the check sees what was
            // saved rather than anything held by the form.
            FamilyManager familyManager = new RevitApplication().OpenDocumentFile(doorA.Path).FamilyManager;
            Assert.Equal(new[] { "W1000", "W900" }, familyManager.Types.Select(t => t.Name).OrderBy(n => n));
        }

        [Fact]
        public void SortAndMarkParameters_ListAParameterOfSeveralFamiliesOnce()
        {
            ModifyJobTests.Library(out Families library);
            // The collection is a HashSet, so duplicates merge only when ParameterData instances
            // count as equal. The asserts therefore check by name that Manufacturer and Width each
            // appear once.
            HashSet<ParameterData> parameters = new LibraryParametersProvider().CollectLibraryParameters(library).Result;
            Assert.Single(parameters, p => p.ParameterName == "Manufacturer");
            Assert.Single(parameters, p => p.ParameterName == "Width");
        }
    }
}

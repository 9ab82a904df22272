/*
 * Drives the Modify Families editor end to end. A job is made from a two-family door library,
 * cells and types are changed through the grid and its menus, and the job is applied. The family
 * files are then reopened to check the result. Family files are written beforehand with one Type
 * entry per library type, so applying has files to change. Modal dialogs are answered through
 * Dialogs.Run handlers that fill only the form they expect.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Tests.Ops002;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace EvriTra.SmartBrowser.Tests.Modify002
{
    /// <summary>
    /// A job made in the editor (a value changed, a parameter added) applied with Modify Families:
    /// both are found in the family file.
    /// </summary>
    [Collection("Modify002")]
    public class ApplyJobFromEditorTests
    {
        /// <summary>
        /// The library's families as family files: each type's Width is its name, its Material Note Oak.
        /// </summary>
        private static void WriteFamilyFiles(Families library)
        {
            // Each family's file goes to its library Path, so the job later finds the files there.
            foreach (oFamily family in library.Family)
            {
                // Declares the Doors category and the Width and Material Note parameters, then
                // writes one Type per library type with Width = the type name and Material Note =
                // Oak.
                File.WriteAllText(family.Path, "<RevitDocument Kind=\"Family\"><Category Id=\"-2000023\" Name=\"Doors\" />"
                    + "<Parameter Name=\"Width\" StorageType=\"Double\" /><Parameter Name=\"Material Note\" StorageType=\"String\" />"
                    + string.Concat(family.Types.Select(t => "<Type Name=\"" + t.Name + "\"><Value Parameter=\"Width\">" + t.Name + "</Value><Value Parameter=\"Material Note\">Oak</Value></Type>"))
                    + "</RevitDocument>");
            }
        }

        [Fact]
        public void ModifyFamilies_WritesTheChangedValueAndTheAddedParameterIntoTheFamilyFile()
        {
            // The library holds DoorA with types 900 and 1000, and DoorB with type 800.
            string libraryPath = ModifyJobTests.Library(out Families library);
            // Applying reads the type values marked editable, each with its state.
            library.Family.SelectMany(f => f.Types).SelectMany(t => t.Parameters).ToList().ForEach(p => { p.Name = SBGlobalConstants.Family_Button_Editable; p.parameterState = new ParamInfoForModifyState(); });
            // The family files must exist before applying, since the results are read back from
            // them.
            WriteFamilyFiles(library);
            // A random six-character suffix gives each run its own job name.
            SavedJob job = FormModifyFamilies.CreateJob(library, libraryPath, "Job" + Guid.NewGuid().ToString("N").Substring(0, 6));
            string doorB = library.Family.Single(f => f.FamilyName == "DoorB").Path;
            using (FormModifyFamilies form = FormModifyFamilies.OpenSavedJob(new UIApplication(new RevitApplication()), job))
            {
                // The form is shown first so the grid can put cells into edit mode.
                form.Show();
                DataGridView grid = form.bidBrowser.dataGridView;
                // Type 800 is DoorB's only type, so this edit lands in DoorB's file.
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[SBGlobalConstants.ColumnName_TypeName].Value == "800");
                grid.CurrentCell = row.Cells["Material Note"];
                Assert.True(grid.BeginEdit(false));
                grid.EditingControl.Text = "Walnut";
                Assert.True(grid.EndEdit());
                // Only the Width cell of that row stays selected, so the add-parameter menu acts
                // on DoorB.
                grid.ClearSelection();
                row.Cells["Width"].Selected = true;
                // The handler fills in only FormAddParameter, adding Fire Rating with value EI30;
                // it returns false for any other dialog.
                Dialogs.Run(() => EditorMenuTests.Menu(form.bidBrowser, "menuItemCreateFamilyParameters_Click"), dialog =>
                {
                    if (!(dialog is FormAddParameter addParameter))
                        return false;
                    addParameter.TextBoxName.Text = "Fire Rating";
                    addParameter.TextBoxValue.Text = "EI30";
                    addParameter.AcceptButton.PerformClick();
                    return true;
                });

                // Applying the job; every dialog shown during the run gets false from the handler.
                Dialogs.Run(() => { Dialogs.Control<Button>(form, "buttonModifyFamilies").PerformClick(); return 0; }, dialog => false);
                form.Close();
            }

            // DoorB's file is reopened through a fresh application, so the values come from disk.
            FamilyManager familyManager = new RevitApplication().OpenDocumentFile(doorB).FamilyManager;
            // DoorB still has exactly one type after applying.
            Autodesk.Revit.DB.FamilyType type = Assert.Single(familyManager.Types);
            Assert.Equal("Walnut", type.AsString(familyManager.get_Parameter("Material Note")));
            Assert.Equal("EI30", type.AsString(familyManager.get_Parameter("Fire Rating")));
        }

        [Fact]
        public void ModifyFamilies_DeletesAndAddsTheTypesMarkedInTheEditor()
        {
            string libraryPath = ModifyJobTests.Library(out Families library);
            WriteFamilyFiles(library);
            SavedJob job = FormModifyFamilies.CreateJob(library, libraryPath, "Job" + Guid.NewGuid().ToString("N").Substring(0, 6));
            using (FormModifyFamilies form = FormModifyFamilies.OpenSavedJob(new UIApplication(new RevitApplication()), job))
            {
                form.Show();
                DataGridView grid = form.bidBrowser.dataGridView;
                // First the 900 type is deleted from DoorA, then a new type is added from DoorB's
                // 800. The FormGetValue handler names any new type 1200.
                foreach (string[] step in new[] { new[] { "900", "menuItemDeleteType_Click" }, new[] { "800", "menuItemAddNewType_Click" } })
                {
                    grid.ClearSelection();
                    // Only the TypeName cell of the step's row is selected, so the menu acts on
                    // that one type.
                    grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[SBGlobalConstants.ColumnName_TypeName].Value == step[0]).Cells[SBGlobalConstants.ColumnName_TypeName].Selected = true;
                    Dialogs.Run(() => EditorMenuTests.Menu(form.bidBrowser, step[1]), dialog =>
                    {
                        if (!(dialog is FormGetValue name))
                            return false;
                        name.TexBoxValue.Text = "1200";
                        name.AcceptButton.PerformClick();
                        return true;
                    });
                }
                Dialogs.Run(() => { Dialogs.Control<Button>(form, "buttonModifyFamilies").PerformClick(); return 0; }, dialog => false);
                form.Close();
            }

            RevitApplication application = new RevitApplication();
            // DoorA keeps only 1000, and DoorB lists 800 before the added 1200.
            Assert.Equal(new[] { "1000" }, application.OpenDocumentFile(library.Family[0].Path).FamilyManager.Types.Select(t => t.Name));
            Assert.Equal(new[] { "800", "1200" }, application.OpenDocumentFile(library.Family[1].Path).FamilyManager.Types.Select(t => t.Name));
            // The library lists the types as the files now hold them.
            Assert.Equal(new[] { "1000", "1200", "800" }, ((Families)new XmlSerializer(typeof(Families)).Deserialize(new StringReader(File.ReadAllText(libraryPath)))).Family.SelectMany(f => f.Types).Select(t => t.Name).OrderBy(n => n));
        }
    }
}

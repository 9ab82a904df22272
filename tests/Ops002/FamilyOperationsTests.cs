/*
 * Runs the folder batch commands against a throwaway folder with a Sub subfolder. Each test
 * answers the resave options dialog through Dialogs.Run, then opens the written files to see what
 * the command did. Family writes a Furniture family with a Width parameter and two types, and
 * Write puts any text at a path under the folder. Dispose clears file attributes before deleting
 * the tree, because one test marks a family read-only. Further tests cover the options validation,
 * the type catalog export, shared parameter creation and subcategory creation.
 */
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser.Commands;
using EvriTra.Revit.SmartBrowser.Forms;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Core002 = EvriTra.Revit.SmartBrowser.Core.Core;

namespace EvriTra.SmartBrowser.Tests.Ops002
{
    /// <summary>
    /// The batch jobs over a folder of family or project files, run as the host runs their
    /// commands: the options dialog is filled in and confirmed, the summaries are closed.
    /// </summary>
    [Collection("Ops002 windows")]
    public class FamilyOperationsTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path. xUnit builds a new class instance for every test, so
        /// each test gets its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public FamilyOperationsTests()
        {
            // Creating Sub also creates the folder above it, so tests can write to either level
            // straight away.
            Directory.CreateDirectory(Path.Combine(_folder, "Sub"));
        }

        public void Dispose()
        {
            // Directory.Delete throws on read-only files, so every attribute is reset first.
            // UpdateFamily's test leaves Table.rfa read-only.
            foreach (string file in Directory.GetFiles(_folder, "*", SearchOption.AllDirectories))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(_folder, true);
        }

        private string Write(string relativePath, string content)
        {
            // The relative path may go into Sub but no deeper, since only the folder and Sub are
            // created.
            string path = Path.Combine(_folder, relativePath);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// The default category is Furniture. Width is a Double, with Small at 2.5 and Large at 4,
        /// and its Parameter line has no Instance attribute.
        /// </summary>
        private string Family(string relativePath, string category = @"<Category Id=""-2000080"" Name=""Furniture"" />") =>
            Write(relativePath, $@"<RevitDocument Kind=""Family"">{category}
  <Parameter Name=""Width"" StorageType=""Double"" />
  <Type Name=""Small""><Value Parameter=""Width"">2.5</Value></Type>
  <Type Name=""Large""><Value Parameter=""Width"">4</Value></Type>
</RevitDocument>");

        /// <summary>Runs the job, filling the options dialog with the folder (and template) and pressing OK.</summary>
        private Result RunWithOptions(Func<Result> job, bool deleteBackups, string template = null, List<string> closed = null)
        {
            // Any dialog other than FormResaveOptions is closed, and its title is added to closed
            // when a list is given.
            return Dialogs.Run(job, form =>
            {
                if (!(form is FormResaveOptions options))
                    return false;
                options.RootPath = _folder;
                options.DeleteBackupFiles = deleteBackups;
                // The template path is set only when one is passed, so jobs without a template
                // keep the dialog's own value.
                if (template != null)
                    options.TemplatePath = template;
                Dialogs.Control<Button>(form, "buttonOK").PerformClick();
                return true;
            }, closed);
        }

        private static Result RunAction(UIApplication uiApp, string action)
        {
            // The core is given the host application, an action name and an empty parameter; its
            // Result is read after Start returns.
            var core = new Core002 { uiApp = uiApp, action = action, actionParam = "" };
            core.Start();
            return core.Result;
        }

        [Fact]
        public void UpdateFamily_StampsVersionAndDateIntoEveryTypeOfEachFamily_AndDeletesTheBackups()
        {
            // Chair and the read-only Sub/Table are the families to stamp. Chair.0001.rfa is a
            // numbered copy that deleteBackups must remove.
            string chair = Family("Chair.rfa");
            string table = Family(@"Sub/Table.rfa");
            string backup = Family("Chair.0001.rfa");
            File.SetAttributes(table, FileAttributes.ReadOnly);

            Result result = RunWithOptions(() => RunAction(new UIApplication(new Application()), "UpdateFamily"), deleteBackups: true);

            Assert.Equal(Result.Succeeded, result);
            Assert.False(File.Exists(backup));
            foreach (string path in new[] { chair, table })
            {
                Document document = new Application().OpenDocumentFile(path);
                // Both parameters are looked up by name. Every type of both families must hold
                // 2012.1 as the version and a date that parses as a positive long.
                FamilyParameter version = document.FamilyManager.get_Parameter("SmartRevit_Versie");
                FamilyParameter date = document.FamilyManager.get_Parameter("Datum_Gewijzigd");
                Assert.All(document.FamilyManager.Types, type =>
                {
                    Assert.Equal("2012.1", type.AsString(version));
                    // The date is only checked to be a positive number, not any particular moment.
                    Assert.True(long.Parse(type.AsString(date)) > 0);
                });
            }
        }

        [Fact]
        public void UpgradeFamilies_ResavesTheFamiliesOnly_AndDeletesTheirBackups()
        {
            string chair = Family("Chair.rfa");
            string backup = Family("Chair.0001.rfa");
            // The project file must come through unchanged, character for character, which shows
            // that only families are resaved.
            string project = Write(@"Sub/House.rvt", @"<RevitDocument Kind=""Project"" />");

            Result result = RunWithOptions(() => new CommandUpgradeFamilies().Start(new UIApplication(new Application())), deleteBackups: true);

            Assert.Equal(Result.Succeeded, result);
            // A resaved family gains an explicit Instance="false" on its parameter, which the file
            // written by Family did not have.
            Assert.Contains(@"Instance=""false""", File.ReadAllText(chair));
            Assert.False(File.Exists(backup));
            Assert.Equal(@"<RevitDocument Kind=""Project"" />", File.ReadAllText(project));
        }

        [Fact]
        public void UpgradeProjects_ResavesProjectsAndTemplates_AndKeepsTheBackupsWhenNotAsked()
        {
            string chair = Family("Chair.rfa");
            string house = Write("House.rvt", @"<RevitDocument Kind=""Project""><ElementType Name=""Generic"" FamilyName=""Basic Wall"" CategoryId=""-2000011"" Category=""Walls"" /></RevitDocument>");
            string template = Write(@"Sub/Office.rte", @"<RevitDocument Kind=""Project"" />");
            // House.0003.rvt is a numbered copy, and with deleteBackups false it must survive the
            // run.
            string backup = Write("House.0003.rvt", @"<RevitDocument Kind=""Project"" />");

            Result result = RunWithOptions(() => new CommandUpgradeProjects().Start(new UIApplication(new Application())), deleteBackups: false);

            Assert.Equal(Result.Succeeded, result);
            // An XML declaration marks a file as rewritten. The project and the template gain one,
            // while the family, outside this job, does not.
            Assert.Contains("<?xml", File.ReadAllText(house));
            Assert.Contains("<?xml", File.ReadAllText(template));
            Assert.DoesNotContain("<?xml", File.ReadAllText(chair));
            Assert.True(File.Exists(backup));
        }

        [Fact]
        public void TransferUnits_CopiesTheUnitsOfTheActiveTemplateIntoEachFamily()
        {
            // The template maps length to millimeters, and the chair in Sub must end with the same
            // unit id.
            string template = Write("Units.rte", @"<RevitDocument Kind=""Project""><Units><Format Spec=""autodesk.spec.aec:length-2.0.0"" Unit=""autodesk.unit.unit:millimeters-1.0.1"" /></Units></RevitDocument>");
            string chair = Family(@"Sub/Chair.rfa");
            var uiApp = new UIApplication(new Application());
            // The template is made the active document, the one the units are copied from.
            uiApp.OpenAndActivateDocument(template);

            Result result = RunWithOptions(() => new CommandTransferUnits().Start(uiApp), deleteBackups: false);

            Assert.Equal(Result.Succeeded, result);
            Units units = new Application().OpenDocumentFile(chair).GetUnits();
            Assert.Equal("autodesk.unit.unit:millimeters-1.0.1", units.GetUnitTypeId(SpecTypeId.Length));
        }

        [Fact]
        public void Options_WithoutAnExistingFolderOrTemplate_KeepTheDialogOpen()
        {
            using (var form = new FormResaveOptions("Transfer", "*.rfa", true))
            {
                form.RootPath = Path.Combine(_folder, "Missing");
                // Validate returns a message while input is wrong and null once both the folder
                // and a template file exist. Any existing file passes as the template, here a
                // family file.
                Assert.Equal("Please choose an existing folder.", form.Validate());
                form.RootPath = _folder;
                Assert.Equal("Please choose an existing template file.", form.Validate());
                form.TemplatePath = Family("Chair.rfa");
                Assert.Null(form.Validate());
            }
        }

        [Fact]
        public void ExportFamilyToTypeCatalog_WritesTheTypesAndTypeParametersOfTheActiveFamily()
        {
            // Desk has two type parameters, an instance parameter, a formula parameter and a type
            // name containing quotes, so each catalog rule is met.
            string desk = Write("Desk.rfa", @"<RevitDocument Kind=""Family""><Category Id=""-2000080"" Name=""Furniture"" />
  <Parameter Name=""Width"" StorageType=""Double"" />
  <Parameter Name=""Finish"" StorageType=""String"" />
  <Parameter Name=""Mark"" StorageType=""String"" Instance=""true"" />
  <Parameter Name=""Area"" StorageType=""Double"" Formula=""Width * 2"" />
  <Type Name=""Small""><Value Parameter=""Width"">2.5</Value><Value Parameter=""Finish"">Oak, oiled</Value></Type>
  <Type Name=""Large &quot;XL&quot;""><Value Parameter=""Width"">4</Value><Value Parameter=""Finish"">Beech</Value></Type>
</RevitDocument>");
            var uiApp = new UIApplication(new Application());
            uiApp.OpenAndActivateDocument(desk);

            Result result = new CommandExportFamilyToTypeCatalog().Start(uiApp);

            // The catalog is written beside the family as Desk.txt. Its header opens with an empty
            // cell above the type names, then name##kind##unit for each parameter, as in
            // Width##LENGTH##FEET. In a quoted cell each inner quote is doubled, so Large "XL"
            // becomes "Large ""XL""".
            Assert.Equal(Result.Succeeded, result);
            // Instance and formula-driven parameters are not in a catalog; cells with a comma or a
            // quote are quoted.
            Assert.Equal(new[] { ",Width##LENGTH##FEET,Finish##OTHER##", @"Small,2.5,""Oak, oiled""", @"""Large """"XL"""""",4,Beech" },
                File.ReadAllLines(Path.Combine(_folder, "Desk.txt")));
        }

        [Fact]
        public void CreateSharedParameters_AddsTheTickedDefinitionsOfTheFileToEachFamily()
        {
            string chair = Family("Chair.rfa");
            string table = Family(@"Sub/Table.rfa");
            // A tab-separated shared parameter file with one group and two definitions,
            // Manufacturer and Depth, both in group 1.
            string sharedParameters = Write("Shared.txt", "# This is a Revit shared parameter file.\n*GROUP\tID\tNAME\nGROUP\t1\tIdentity\n"
                + "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\n"
                + "PARAM\t3f2b6a9e-1c4d-4e5f-8a7b-0c1d2e3f4a5b\tManufacturer\tTEXT\t\t1\t1\n"
                + "PARAM\t9d8c7b6a-5e4f-4a3b-2c1d-0e9f8a7b6c5d\tDepth\tLENGTH\t\t1\t1\n");

            // Two dialogs are answered in whichever order they appear: the picker loads the file
            // and ticks one row, and the options dialog is pointed at Sub.
            Result result = Dialogs.Run(() => new CommandCreateSharedParameters().Start(new UIApplication(new Application())), form =>
            {
                if (form is EvriTra.Revit.SmartBrowser.SharedParameterCreationManager.SharedParameterCreationManagerForm picker)
                {
                    // Row 0 of the grid's table is the first definition, Manufacturer. Only it is
                    // ticked, so Depth must not be added.
                    picker.LoadFile(sharedParameters);
                    ((System.Data.DataTable)Dialogs.Control<DataGridView>(form, "dataGridView").DataSource).Rows[0]["Select"] = true;
                    form.AcceptButton.PerformClick();
                    return true;
                }
                if (form is FormResaveOptions options)
                {
                    // The root is Sub, so Chair.rfa in the top folder lies outside the job and
                    // must end without Manufacturer.
                    options.RootPath = Path.Combine(_folder, "Sub");
                    Dialogs.Control<Button>(form, "buttonOK").PerformClick();
                    return true;
                }
                return false;
            });

            Assert.Equal(Result.Succeeded, result);
            FamilyParameter manufacturer = new Application().OpenDocumentFile(table).FamilyManager.get_Parameter("Manufacturer");
            Assert.True(manufacturer.IsShared);
            // The parameter must carry the GUID from the file, which makes it the file's
            // definition rather than a new one.
            Assert.Equal(new Guid("3f2b6a9e-1c4d-4e5f-8a7b-0c1d2e3f4a5b"), manufacturer.GUID);
            Assert.Null(new Application().OpenDocumentFile(table).FamilyManager.get_Parameter("Depth"));
            Assert.Null(new Application().OpenDocumentFile(chair).FamilyManager.get_Parameter("Manufacturer"));
        }

        [Fact]
        public void CreateSubCategory_CreatesTheSelectedRowsOfTheFamilysCategory()
        {
            string chair = Family("Chair.rfa");
            // The subcategory table sits at a fixed path outside the test folder. Its current text
            // is kept and put back in the finally block.
            string tablePath = EvriTra.Revit.SmartBrowser.SubCategories.SubCategoriesTable.GetFilePath();
            string saved = File.Exists(tablePath) ? File.ReadAllText(tablePath) : null;
            // Legs and Top are selected Furniture rows, Later is not selected, and Frame belongs
            // to Doors. That leaves only Legs and Top to create in the chair's Furniture category.
            File.WriteAllText(tablePath, "CategoryName\tSubCategoryName\tLineWeight\tIsCuttable\tLineWeightForCut\tLineColor\tMaterial\tSelected\n"
                + "Furniture\tLegs\t3\t1\t5\t255,0,0\t\t1\n"
                + "Furniture\tTop\t2\t0\t9\t0,0,255\t\t1\n"
                + "Furniture\tLater\t2\t0\t0\t0,0,0\t\t0\n"
                + "Doors\tFrame\t2\t0\t0\t0,0,0\t\t1\n");
            try
            {
                var uiApp = new UIApplication(new Application());
                uiApp.OpenAndActivateDocument(chair);

                Assert.Equal(Result.Succeeded, new CommandCreateSubCategory().Start(uiApp));

                Category furniture = new Application().OpenDocumentFile(chair).Settings.Categories.get_Item("Furniture");
                Assert.Equal(new[] { "Legs", "Top" }, furniture.SubCategories.Select(c => c.Name));
                Category legs = furniture.SubCategories.get_Item("Legs");
                // Legs has IsCuttable 1 and a cut weight of 5, so both weights are set. Top has
                // IsCuttable 0, so its cut weight stays null despite the 9 in its row.
                Assert.Equal(new int?[] { 3, 5 }, new[] { legs.GetLineWeight(GraphicsStyleType.Projection), legs.GetLineWeight(GraphicsStyleType.Cut) });
                Assert.Null(furniture.SubCategories.get_Item("Top").GetLineWeight(GraphicsStyleType.Cut));
                // The color 255,0,0 in the Legs row gives a red component of 255.
                Assert.Equal(255, legs.LineColor.Red);
            }
            finally
            {
                // Restores the earlier table, or deletes the file when there was none, even after
                // a failed assert.
                if (saved == null) File.Delete(tablePath); else File.WriteAllText(tablePath, saved);
            }
        }
    }
}

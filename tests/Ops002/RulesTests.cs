/*
 * Checks four pieces of rule-driven code without the batch dialogs. They are backup deletion by
 * BackupsController, the failure preprocessor used for family updates, the sale export when the
 * encryption key is missing, and saving the subcategories table from its editor. Each test builds
 * its own temporary files or accessors and asserts on the results directly.
 */
using System.Collections.ObjectModel;
using System.IO;
using Autodesk.Revit.DB;
using EvriTra.Revit.SmartBrowser.Controllers;
using EvriTra.Revit.SmartBrowser.FailuresHandling;
using EvriTra.Revit.SmartBrowser.Forms;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Ops002
{
    [Collection("Ops002 windows")]
    public class RulesTests
    {
        [Fact]
        public void BackupsController_DeletesOnlyTheNumberedCopiesOfTheFilteredKinds()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "Sub"));
            // Files are written empty, one of them in Sub. House.0001.rvt and Sub/Office.0012.rte
            // must go. Door.0001.rfa stays because .rfa is outside the filter, and Door.v2.rfa and
            // Plan.123.rvt stay as not numbered copies.
            foreach (string name in new[] { "House.rvt", "House.0001.rvt", "Sub/Office.0012.rte", "Door.0001.rfa", "Door.v2.rfa", "Plan.123.rvt" })
                File.WriteAllText(Path.Combine(folder, name), "");
            var controller = new BackupsController();

            Assert.Equal("1", controller.GetBackupsNumber(new ObservableCollection<string> { folder }));
            // Kinds are separated by | in the filter, and the returned log must be empty.
            string log = controller.DeleteBacupFiles(folder, "*.rvt|*.rte", "");

            Assert.Equal("", log);
            // Ordinal order compares code points, giving Door, then House, then Plan, with the two
            // Door names settled at the character after the dot.
            Assert.Equal(new[] { "Door.0001.rfa", "Door.v2.rfa", "House.rvt", "Plan.123.rvt" },
                Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds a failure message with the given definition and severity for the accessors below.
        /// </summary>
        private static FailureMessageAccessor Failure(FailureDefinitionId id, FailureSeverity severity) => new FailureMessageAccessor(id, severity);

        [Fact]
        public void FailureManagerForUpdate_DeletesWarnings_ResolvesListedErrors_AndGivesUpAfterThreeAttempts()
        {
            var manager = new FailureManagerForUpdate();
            var warning = Failure(new FailureDefinitionId(Guid.NewGuid()), FailureSeverity.Warning);
            var listed = Failure(BuiltInFailures.FamilyFailures.CannotMakeType, FailureSeverity.Error);
            var accessor = new FailuresAccessor("Family Update", new[] { warning, listed });

            // The warning is deleted and the error of the listed CannotMakeType definition is
            // resolved. The accessor ends empty and the commit proceeds.
            Assert.Equal(FailureProcessingResult.ProceedWithCommit, manager.PreprocessFailures(accessor));
            Assert.Empty(accessor.GetFailureMessages());

            var other = Failure(new FailureDefinitionId(Guid.NewGuid()), FailureSeverity.Error);
            // An error whose definition is not listed is left for later processing, and the result
            // is Continue.
            Assert.Equal(FailureProcessingResult.Continue, manager.PreprocessFailures(new FailuresAccessor("Family Update", new[] { other })));

            var stubborn = Failure(new FailureDefinitionId(Guid.NewGuid()), FailureSeverity.Error);
            var tried = new FailuresAccessor("Family Update", new[] { stubborn });
            // Three resolution attempts recorded on the same failure make the manager commit
            // anyway, with the message still in place.
            for (int i = 0; i < 3; i++)
                tried.AddAttemptedResolution(stubborn, FailureResolutionType.Default);
            Assert.Equal(FailureProcessingResult.ProceedWithCommit, manager.PreprocessFailures(tried));
            Assert.Single(tried.GetFailureMessages());
        }

        [Fact]
        public void SellForm_ExportsImagesCopiesAndTheSaleList_ButNoUploadDataWithoutTheKey()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string export = Path.Combine(folder, "Export");
            Directory.CreateDirectory(folder);
            string chair = Path.Combine(folder, "Chair.rfa");
            File.WriteAllText(chair, @"<RevitDocument Kind=""Family""><Category Id=""-2000080"" Name=""Furniture"" /></RevitDocument>");
            var uiApp = new Autodesk.Revit.UI.UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            uiApp.OpenAndActivateDocument(chair);

            using (var form = new SellForm(uiApp))
            {
                // Before an export folder is set, Export returns this message, even though the
                // chair is the active document.
                Assert.Equal("Please add families and choose an export folder.", form.Export());
                form.ExportFolder = export;
                Dialogs.Control<TextBox>(form, "textBoxPrice").Text = "12.50";
                Dialogs.Control<TextBox>(form, "textBoxKeywords").Text = "chair, oak";

                // With price and keywords filled in, the export runs but ends with a note that the
                // upload data was not written, because the Crypto resource is missing.
                Assert.EndsWith("the upload data is not written: the add-in's encryption key (resource Crypto) is missing.", form.Export());
            }

            // Even without the key, the export writes the preview image, a copy of the family and
            // Families.xml.
            Assert.Equal(new[] { "Chair.png", "Chair.rfa", "Families.xml" }, Directory.GetFiles(export).Select(Path.GetFileName).OrderBy(n => n));
            // Families.xml is read back with XmlSerializer into the sale classes to check the
            // values taken from the text boxes and the file names.
            var families = (LoadFamily.XMLDataSellClases.Families)new System.Xml.Serialization.XmlSerializer(typeof(LoadFamily.XMLDataSellClases.Families))
                .Deserialize(new StringReader(File.ReadAllText(Path.Combine(export, "Families.xml"))));
            var family = families.OFamily.Single();
            Assert.Equal(new[] { "Chair", "12.50", "chair, oak", "Chair.png", "Chair.rfa" },
                new[] { family.oFamilyName, family.oCost, family.keywords.oKeywords, family.Images.oImages.Single().oImage, family.Files.oFiles.Single().oFile });
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SubCategoriesConfiguration_SavesTheEditedTable()
        {
            // The random folder in this path is never created here, so the save has to create it
            // for the file to be read back.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "SubCategories.txt");

            using (var form = new FormSubCategoriesConfiguration(path))
            {
                form.Show();
                // The eight values follow the header's column order, and Material is left empty.
                form.Table.Rows.Add("Doors", "Frame", "3", "1", "5", "0,0,0", "", "1");
                Dialogs.Control<Button>(form, "buttonSave").PerformClick();
            }

            // The saved file is the tab-separated header line followed by the added row.
            Assert.Equal(new[] { "CategoryName\tSubCategoryName\tLineWeight\tIsCuttable\tLineWeightForCut\tLineColor\tMaterial\tSelected", "Doors\tFrame\t3\t1\t5\t0,0,0\t\t1" },
                File.ReadAllLines(path));
            Directory.Delete(Path.GetDirectoryName(path), true);
        }
    }
}

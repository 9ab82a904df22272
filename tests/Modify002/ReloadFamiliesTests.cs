/*
 * Builds a DoorA family file whose type 900 holds Oak, and a project that embeds DoorA and DoorC
 * with Pine. It then drives the reload form against a library made only of DoorA. Compare must
 * report just that library family, and the grid must show one row. Pressing Reload must bring Oak
 * into the project's DoorA and leave DoorC alone.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser.ProjectManager;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Modify002
{
    /// <summary>
    /// Updating a project's families from a library: DoorA is in the project with an older width,
    /// DoorC is in the project only.
    /// </summary>
    [Collection("Modify002")]
    public class ReloadFamiliesTests
    {
        /// <summary>
        /// A format string whose one placeholder {0} is the Material Note value of type 900. The
        /// same text is written as the family file and, rewritten, as each family embedded in the
        /// project.
        /// </summary>
        private const string FamilyFileText =
            "<RevitDocument Kind=\"Family\" Name=\"DoorA\"><Category Id=\"-2000023\" Name=\"Doors\" />" +
            "<Parameter Name=\"Material Note\" StorageType=\"String\" Instance=\"false\" Shared=\"false\" />" +
            "<Type Name=\"900\"><Value Parameter=\"Material Note\">{0}</Value></Type></RevitDocument>";

        [Fact]
        public void LibraryFamilyThatDiffersFromTheProjects_IsListedAndReloaded()
        {
            string folder = Path.Combine(Path.GetTempPath(), "m002_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string familyPath = Path.Combine(folder, "DoorA.rfa");
            File.WriteAllText(familyPath, string.Format(FamilyFileText, "Oak"));
            string projectPath = Path.Combine(folder, "Project.rvt");
            // The family text becomes a project child by swapping the root tag for Family and its
            // closing tag for </Family>. The second copy also renames DoorA to DoorC, so the
            // project holds two families, both with Pine.
            File.WriteAllText(projectPath, "<RevitDocument Kind=\"Project\">" +
                string.Format(FamilyFileText, "Pine").Replace("RevitDocument Kind=\"Family\"", "Family").Replace("</RevitDocument>", "</Family>") +
                string.Format(FamilyFileText, "Pine").Replace("RevitDocument Kind=\"Family\" Name=\"DoorA\"", "Family Name=\"DoorC\"").Replace("</RevitDocument>", "</Family>") +
                "</RevitDocument>");
            oFamily doorA = new oFamily { FamilyName = "DoorA", Category = "Doors", CategoryID = -2000023, Path = familyPath };
            // The library type carries Oak, the file's value, so it differs from the project's
            // Pine; Compare has to find exactly this difference.
            doorA.Types.Add(new oType { Name = "900", Parameters = new List<ParameterData> { ModifyJobTests.Parameter("Material Note", "Oak", StorageType.String) } });
            Families library = new Families { Family = new List<oFamily> { doorA } };

            UIApplication uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            Document project = uiApp.OpenAndActivateDocument(projectPath).Document;
            using (FormReloadFamilies form = new FormReloadFamilies(uiApp, library))
            {
                form.Show();
                // Overwriting parameter values is switched on before the reload; without it the
                // library's Oak would not be expected to replace Pine.
                form.CheckBoxOverwriteParameterValues.Checked = true;
                List<oFamily> differing = form.Compare();
                // Assert.Single hands back the only element, and Assert.Same then demands the very
                // oFamily instance from the library, not an equal copy.
                Assert.Same(doorA, Assert.Single(differing));
                Assert.Single(form.bidBrowser.GetAllRows());

                form.ButtonReload_Click(form, System.EventArgs.Empty);

                Assert.Equal(1, form.ReloadedCount);
                // The same document opened at the start is queried again after the reload, so the
                // check sees the family as the form left it in that project.
                FamilySymbol symbol = new FilteredElementCollector(project).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single(s => s.Family.Name == "DoorA");
                Assert.Equal("Oak", symbol.Parameters.Single(p => p.Definition.Name == "Material Note").AsString());
                // The project's own family is left as it was.
                Assert.Equal("Pine", new FilteredElementCollector(project).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single(s => s.Family.Name == "DoorC").Parameters.Single().AsString());
            }
        }
    }
}

/*
 * Loads library families and types into a project opened from a temporary folder, through
 * FamilyModelManager. The cases check which family types end up in the project, which type is
 * offered for placement and which messages are collected. For each case the constructor writes a
 * project file and a door family file with two types, opens the project and builds the manager
 * over the active document and an AnsweringDialogs. Dispose deletes the whole folder.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.ElementExtentions;
using EvriTra.SmartBrowser.BusinessLogic.FamilyLoadManagers;
using EvriTra.SmartBrowser.DAL.FamilyManagers;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Tests.Dal;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Biz003
{
    /// <summary>
    /// Loading library families and types into the open project through part 003's family manager,
    /// on a stand-in project and a library of stand-in family files.
    /// </summary>
    public class FamilyLoadingTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps cases from sharing files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "Biz003Loading" + Guid.NewGuid().ToString("N"));
        private readonly AnsweringDialogs _messages = new AnsweringDialogs();
        private readonly UIApplication _uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
        private readonly FamilyModelManager _manager;
        private readonly oFamily _door;

        public FamilyLoadingTests()
        {
            Directory.CreateDirectory(Path.Combine(_folder, "Library"));
            // Written before OpenAndActivateDocument, which opens this file as the active project.
            File.WriteAllText(Path.Combine(_folder, "Project.rvt"), "<RevitDocument Kind=\"Project\" />");
            _door = LibraryFamily("Door A", "900 x 2100", "800 x 2100");
            _uiApp.OpenAndActivateDocument(Path.Combine(_folder, "Project.rvt"));
            // Built after the project is active, so the document container works on it.
            _manager = new FamilyModelManager(new DocumentContainer(_uiApp), _messages);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// Writes a family file in the Doors category with one Type element for each name. Returns
        /// a library model pointing at that file, with its types in the same order, so Types[i]
        /// matches the file's i-th type.
        /// </summary>
        private oFamily LibraryFamily(string name, params string[] types)
        {
            string path = Path.Combine(_folder, "Library", name + ".rfa");
            File.WriteAllText(path, $"<RevitDocument Kind=\"Family\" Name=\"{name}\"><Category Id=\"-2000023\" Name=\"Doors\" />"
                + string.Concat(types.Select(t => $"<Type Name=\"{t}\" />")) + "</RevitDocument>");
            var family = new oFamily { FamilyName = name, Path = path, CategoryID = -2000023 };
            family.Types.AddRange(types.Select(t => new oType { Name = t }));
            return family;
        }

        private Document Project => _uiApp.ActiveUIDocument.Document;

        /// <summary>
        /// Each loaded type as Family: Type, sorted, so the assertions do not depend on load order.
        /// </summary>
        private IEnumerable<string> LoadedTypes() =>
            new FilteredElementCollector(Project).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Select(s => s.Family.Name + ": " + s.Name).OrderBy(x => x);

        [Fact]
        public void LoadTypes_LoadsTheSelectedTypesAndAsksToPlaceTheLast()
        {
            // Only the second type is requested. Only that type is loaded, and it is the one
            // offered for placement.
            _manager.LoadTypes(_door, new List<oType> { _door.Types[1] });

            Assert.Equal(new[] { "Door A: 800 x 2100" }, LoadedTypes());
            Assert.Equal(new[] { "800 x 2100" }, _uiApp.ActiveUIDocument.PlacementRequests.Select(t => t.Name));
            Assert.Empty(_messages.Messages);
            // The project holds only the door family.
            Assert.Single(new FilteredElementCollector(Project).OfClass(typeof(Family)));
        }

        [Fact]
        public void Load_LoadsTheWholeFamily_AndOnAFamilyAlreadyLoadedOnlyItsMissingTypes()
        {
            // Door A is already loaded with one type; the placement list is cleared so only the
            // next load's offer is checked.
            _manager.LoadTypes(_door, new List<oType> { _door.Types[1] });
            _uiApp.ActiveUIDocument.PlacementRequests.Clear();
            var window = LibraryFamily("Window B", "600 x 1200", "1200 x 1200");

            // Door A gets only its missing 900 x 2100 type, and Window B comes in whole.
            _manager.Load(new LoadFamiliesArgs { Families = new List<oFamily> { _door, window } });

            Assert.Equal(new[] { "Door A: 800 x 2100", "Door A: 900 x 2100", "Window B: 1200 x 1200", "Window B: 600 x 1200" }, LoadedTypes());
            // With several families, the first type of the first family is offered for placement.
            Assert.Equal(new[] { "900 x 2100" }, _uiApp.ActiveUIDocument.PlacementRequests.Select(t => t.Name));
            Assert.Empty(_messages.Messages);
        }

        [Fact]
        public void LoadFamiliesOrTypes_LoadsEachFamilyWhole_AndLoad_SkipsAFamilyWhoseFileIsGone()
        {
            // The whole family is loaded even though only its first type is listed, and nothing is
            // offered for placement.
            _manager.LoadFamiliesOrTypes(new List<LoadTypesArgs> { new LoadTypesArgs(_door, new List<oType> { _door.Types[0] }) });
            Assert.Equal(new[] { "Door A: 800 x 2100", "Door A: 900 x 2100" }, LoadedTypes());
            Assert.Empty(_uiApp.ActiveUIDocument.PlacementRequests);

            // The file for this family is never written.
            var gone = new oFamily { FamilyName = "Gone", Path = Path.Combine(_folder, "Library", "Gone.rfa") };
            gone.Types.Add(new oType { Name = "Gone 1" });
            // Load and LoadType each collect the same message for the missing file and load
            // nothing, so the count stays at the door's two types.
            _manager.Load(gone);
            _manager.LoadType(gone, gone.Types[0]);

            Assert.Equal(new[] { "Family file doesn't exist anymore.", "Family file doesn't exist anymore." }, _messages.Messages);
            Assert.Equal(2, LoadedTypes().Count());
        }
    
        [Fact]
        public void Load_CopiesASystemTypeOrDraftingViewFromTheTemplate_Once()
        {
            // A template holding a wall type, a floor type and a drafting view; system families
            // are taken from it by name.
            string template = Path.Combine(_folder, "Library", "System.rte");
            File.WriteAllText(template, "<RevitDocument Kind=\"Project\"><Element Class=\"WallType\" Name=\"Generic 200\" />"
                + "<Element Class=\"FloorType\" Name=\"Slab 250\" /><Element Class=\"ViewDrafting\" Name=\"Detail A\" /></RevitDocument>");
            var wall = new oFamily { FamilyName = "Generic 200", Path = template, CategoryID = -2000011, SystemFamily = true };
            var detail = new oFamily { FamilyName = "Detail A", Path = template, CategoryID = -2000279, SystemFamily = true };

            // Loading the wall twice still leaves one wall type in the project; the floor type is
            // never requested, so it is not copied.
            _manager.Load(wall);
            _manager.Load(wall);
            _manager.Load(detail);

            Assert.Equal(new[] { "Generic 200" }, new FilteredElementCollector(Project).OfClass(typeof(WallType)).Select(e => e.Name));
            Assert.Equal(new[] { "Detail A" }, new FilteredElementCollector(Project).OfClass(typeof(ViewDrafting)).Select(e => e.Name));
            Assert.Empty(new FilteredElementCollector(Project).OfClass(typeof(FloorType)));
            // Both loads of the wall type offer it for placement; a drafting view is not placed.
            Assert.Equal(new[] { "Generic 200", "Generic 200" }, _uiApp.ActiveUIDocument.PlacementRequests.Select(t => t.Name));
        }
    }
}

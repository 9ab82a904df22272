using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;

namespace EvriTra.Revit.Extentions.Forms.Moddles
{
    /// <summary>
    /// The project family browser: the families loaded in the active project, with their types, by
    /// category, in a window that stays open beside the host ("MCategoryBrowserForm").
    /// </summary>
    public class ModlessProjectBrowserManager
    {
        public const string FormName = "MCategoryBrowserForm";
        public const string AnnotationSymbolsGroup = "Annotation Symbols";

        private readonly UIApplication _uiApp;

        public ModlessProjectBrowserManager(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>Families of annotation categories are listed together, as the host's project browser does.</summary>
        public bool GroupAnnotationSymbolsAsInRevit { get; set; }

        /// <summary>Category (or the annotation symbols group), then family, then the family's type names, all sorted.</summary>
        public SortedDictionary<string, SortedDictionary<string, List<string>>> GetFamiliesByCategory()
        {
            Document document = _uiApp.ActiveUIDocument.Document;
            var symbols = new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();
            var groups = new SortedDictionary<string, SortedDictionary<string, List<string>>>();
            foreach (Family family in new FilteredElementCollector(document).OfClass(typeof(Family)))
            {
                Category category = family.FamilyCategory;
                string group = GroupAnnotationSymbolsAsInRevit && category?.CategoryType == CategoryType.Annotation
                    ? AnnotationSymbolsGroup
                    : category?.Name ?? "";
                if (!groups.TryGetValue(group, out var families))
                    groups[group] = families = new SortedDictionary<string, List<string>>();
                families[family.Name] = symbols.Where(symbol => symbol.Family?.Id == family.Id).Select(symbol => symbol.Name).OrderBy(name => name).ToList();
            }
            return groups;
        }

        public void ShowModlesProjecBrowser()
        {
            var tree = new TreeView { Dock = DockStyle.Fill };
            foreach (var group in GetFamiliesByCategory())
            {
                TreeNode groupNode = tree.Nodes.Add(group.Key);
                foreach (var family in group.Value)
                {
                    TreeNode familyNode = groupNode.Nodes.Add(family.Key);
                    foreach (string typeName in family.Value)
                        familyNode.Nodes.Add(typeName);
                }
            }
            var form = new Form
            {
                Name = FormName,
                Text = _uiApp.ActiveUIDocument.Document.Title,
                Width = 320,
                Height = 520,
                ShowInTaskbar = false,
            };
            form.Controls.Add(tree);
            form.Show();
        }
    }
}

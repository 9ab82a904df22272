using Autodesk.Revit.DB;

namespace EvriTra.BimTreeCore.UI.QuickHide
{
    /// <summary>
    /// A node of the quick-hide tree: a category, or a family within it, with the elements of the
    /// active view it stands for. Checking a category checks its families.
    /// </summary>
    public class QuickHideTreeNode
    {
        private bool _isChecked;

        public QuickHideTreeNode(string name, List<ElementId> elementIds, List<QuickHideTreeNode> children)
        {
            Name = name;
            ElementIds = elementIds;
            Children = children;
        }

        public string Name { get; }
        public List<ElementId> ElementIds { get; }
        public List<QuickHideTreeNode> Children { get; }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                foreach (var child in Children)
                    child.IsChecked = value;
            }
        }
    }

    /// <summary>
    /// The elements the active view shows, grouped by category and family (elements of no family by
    /// their name), and the hiding of the chosen ones in that view.
    /// </summary>
    public class QuickHideTree
    {
        private readonly Document _document;
        private readonly View _view;

        public QuickHideTree(Document document, View view)
        {
            _document = document;
            _view = view;
            Categories = new FilteredElementCollector(document, view.Id)
                .Where(element => element.Category != null)
                .GroupBy(element => element.Category.Name)
                .OrderBy(category => category.Key)
                .Select(category => new QuickHideTreeNode(category.Key, category.Select(element => element.Id).ToList(),
                    category.GroupBy(GetFamilyName)
                        .OrderBy(family => family.Key)
                        .Select(family => new QuickHideTreeNode(family.Key, family.Select(element => element.Id).ToList(), new List<QuickHideTreeNode>()))
                        .ToList()))
                .ToList();
        }

        public List<QuickHideTreeNode> Categories { get; }

        /// <summary>The elements of the checked nodes.</summary>
        public List<ElementId> GetCheckedElementIds()
        {
            return Categories.SelectMany(category => category.IsChecked ? category.ElementIds : category.Children.Where(family => family.IsChecked).SelectMany(family => family.ElementIds))
                .Distinct()
                .ToList();
        }

        /// <summary>Hides the elements of the checked nodes in the view; returns how many were hidden.</summary>
        public int HideChecked()
        {
            List<ElementId> elementIds = GetCheckedElementIds();
            if (elementIds.Count == 0)
                return 0;
            using (var transaction = new Transaction(_document, "Quick Hide"))
            {
                transaction.Start();
                _view.HideElements(elementIds);
                transaction.Commit();
            }
            return elementIds.Count;
        }

        private static string GetFamilyName(Element element)
        {
            return element is FamilyInstance instance && instance.Symbol != null ? instance.Symbol.FamilyName : element.Name;
        }
    }
}

// Stand-in for the host's RevitAPI: element categories.
namespace Autodesk.Revit.DB
{
    public class Category
    {
        public Category(BuiltInCategory builtIn, string name)
        {
            BuiltInCategory = builtIn;
            Id = new ElementId(builtIn);
            Name = name;
        }

        /// <summary>A sub-category of the parent, numbered in its document.</summary>
        internal Category(ElementId id, string name, Category parent)
        {
            BuiltInCategory = BuiltInCategory.INVALID;
            Id = id;
            Name = name;
            Parent = parent;
            CategoryType = parent.CategoryType;
        }

        public ElementId Id { get; }
        public string Name { get; set; }
        public BuiltInCategory BuiltInCategory { get; }
        public Category Parent { get; }
        /// <summary>
        /// This stub lets CategoryType and IsVisibleInUI be set, while in Revit both are read-only.
        /// </summary>
        public CategoryType CategoryType { get; set; } = CategoryType.Model;
        public bool IsVisibleInUI { get; set; } = true;
        internal readonly List<Category> SubCategoryList = new List<Category>();

        /// <summary>The sub-categories as they are now (a copy, as the host hands out).</summary>
        public CategoryNameMap SubCategories => new CategoryNameMap(SubCategoryList);

        /// <summary>The line pattern the category's projection lines are drawn with.</summary>
        internal ElementId LinePatternId { get; set; } = ElementId.InvalidElementId;

        /// <summary>
        /// The style type is ignored, so projection and cut lines share one pattern here, while
        /// Revit keeps a separate pattern for each.
        /// </summary>
        public ElementId GetLinePatternId(GraphicsStyleType graphicsStyleType) => LinePatternId;

        internal readonly Dictionary<GraphicsStyleType, int> LineWeights = new Dictionary<GraphicsStyleType, int>();

        /// <summary>The line weight (1 to 16) of projection or cut lines; null when not set.</summary>
        public int? GetLineWeight(GraphicsStyleType graphicsStyleType) =>
            LineWeights.TryGetValue(graphicsStyleType, out var weight) ? weight : (int?)null;

        public void SetLineWeight(int lineWeight, GraphicsStyleType graphicsStyleType)
        {
            if (lineWeight < 1 || lineWeight > 16)
                throw new ArgumentOutOfRangeException(nameof(lineWeight), "A line weight is from 1 to 16.");
            LineWeights[graphicsStyleType] = lineWeight;
        }

        public Color LineColor { get; set; } = new Color(0, 0, 0);
        public Material Material { get; set; }
    }

    public class CategoryNameMap : IEnumerable<Category>
    {
        private readonly List<Category> List;

        internal CategoryNameMap(IEnumerable<Category> categories) { List = categories.ToList(); }

        public int Size => List.Count;
        public bool Contains(string name) => List.Any(c => c.Name == name);
        public Category get_Item(string name) => List.FirstOrDefault(c => c.Name == name);

        public IEnumerator<Category> GetEnumerator() => List.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum CategoryType { Invalid, Model, Annotation, Internal, AnalyticalModel }

    public enum GraphicsStyleType { Projection, Cut }

    public enum BuiltInCategory : long
    {
        INVALID = -1,
        OST_GenericModel = -2000151,
        OST_Doors = -2000023,
        OST_Windows = -2000014,
        OST_Furniture = -2000080,
        OST_Walls = -2000011,
        OST_Lines = -2000051,
        OST_Materials = -2000700,
        OST_SCOREDWallRelevance = -2000042,
        OST_GenericAnnotation = -2000150,
    }

    public enum BuiltInParameter : long
    {
        INVALID = -1,
        OMNICLASS_DESCRIPTION = -1002503,
        UNIFORMAT_DESCRIPTION = -1002501,
        OMNICLASS_CODE = -1002502,
        UNIFORMAT_CODE = -1002500,
        LOOKUP_CLASSIFICATION_NUMBER = -1140414,
        COVER_SURF_FG_PATTERN_ID = -1006315,
        COVER_SURF_BG_PATTERN_ID = -1006318,
        IMPORT_LINE_PATTERN = -1002110,
        STRUCTURAL_MATERIAL_PARAM = -1140362,
        FAMILY_ELEM_SUBCATEGORY = -1002126,
        LEVEL_LINE_PATTERN = -1007305,
    }
}

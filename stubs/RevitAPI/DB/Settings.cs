// Stand-in for the host's RevitAPI: a document's settings, here its categories (with their
// sub-categories).
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class Settings
    {
        internal Settings(Categories categories) { Categories = categories; }

        public Categories Categories { get; }
    }

    public class Categories : IEnumerable<Category>
    {
        internal readonly List<Category> List = new List<Category>();
        internal Document Document { get; set; }

        public Category get_Item(BuiltInCategory builtInCategory) => List.FirstOrDefault(c => c.BuiltInCategory == builtInCategory);
        public Category get_Item(string name) => List.FirstOrDefault(c => c.Name == name);
        public int Size => List.Count;

        /// <summary>Adds a sub-category to a category of the document; the name must be new in it.</summary>
        public Category NewSubcategory(Category parentCategory, string name)
        {
            if (Document == null || parentCategory == null || !List.Contains(parentCategory))
                throw new ArgumentException("The category does not belong to the document.");
            Document.CheckModifiable();
            if (string.IsNullOrEmpty(name) || parentCategory.SubCategoryList.Any(c => c.Name == name))
                throw new ArgumentException($"The sub-category name '{name}' is empty or already used.");
            var subCategory = new Category(Document.NewId(), name, parentCategory);
            parentCategory.SubCategoryList.Add(subCategory);
            return subCategory;
        }

        public IEnumerator<Category> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

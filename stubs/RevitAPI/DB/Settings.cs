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

        public Category get_Item(BuiltInCategory builtInCategory) => List.FirstOrDefault(c => c.BuiltInCategory == builtInCategory);
        public Category get_Item(string name) => List.FirstOrDefault(c => c.Name == name);
        public int Size => List.Count;

        public IEnumerator<Category> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

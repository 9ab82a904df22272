// Stand-in for the host's RevitAPI: element filters a collector passes elements through.
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    /// <summary>Passes elements of any of the given classes (or classes derived from them).</summary>
    public class ElementMulticlassFilter : ElementFilter
    {
        private readonly List<Type> _types;

        public ElementMulticlassFilter(IList<Type> typeList) { _types = typeList.ToList(); }

        public override bool PassesFilter(Element element) => _types.Any(t => t.IsInstanceOfType(element));
    }
}

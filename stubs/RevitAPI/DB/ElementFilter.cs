// Stand-in for the host's RevitAPI: element filters a collector passes elements through; the
// instances of one family type.
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter
    {
        public abstract bool PassesElement(Element element);
    }

    public class FamilyInstanceFilter : ElementFilter
    {
        private readonly ElementId _familySymbolId;

        public FamilyInstanceFilter(Document document, ElementId familySymbolId)
        {
            _familySymbolId = familySymbolId;
        }

        public override bool PassesElement(Element element) =>
            element is FamilyInstance instance && instance.Symbol != null && instance.Symbol.Id.Value == _familySymbolId.Value;
    }

    /// <summary>Passes elements of any of the given classes (or classes derived from them).</summary>
    public class ElementMulticlassFilter : ElementFilter
    {
        private readonly List<Type> _types;

        public ElementMulticlassFilter(IList<Type> typeList) { _types = typeList.ToList(); }

        public override bool PassesElement(Element element) => _types.Any(t => t.IsInstanceOfType(element));
    }
}

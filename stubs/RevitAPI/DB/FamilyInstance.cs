// Stand-in for the host's RevitAPI: a placed instance of a family type in a project or, nested, in a family.
namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol { get; set; }

        public IList<Parameter> GetOrderedParameters() => Parameters;
    }
}

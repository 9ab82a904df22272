// Stand-in for the host's RevitAPI: a placed instance of a family type in a project, and a
// material.
namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol { get; set; }

        public IList<Parameter> GetOrderedParameters() => Parameters;
    }

    public class Material : Element
    {
    }
}

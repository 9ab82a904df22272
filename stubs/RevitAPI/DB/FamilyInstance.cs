// Stand-in for the host's RevitAPI: a placed instance of a family type (e.g. a nested family).
namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol { get; set; }
    }
}

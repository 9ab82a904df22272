// Stand-in for the host's RevitAPI: a loaded family and its types (symbols).
namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
    }

    public class FamilySymbol : ElementType
    {
        public Family Family { get; set; }
    }
}

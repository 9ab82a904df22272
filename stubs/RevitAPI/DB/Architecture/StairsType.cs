// Stand-in for the host's RevitAPI: the element types of the stairs and railing system families.
namespace Autodesk.Revit.DB.Architecture
{
    public class StairsType : ElementType
    {
    }

    public class RailingType : ElementType
    {
    }
}

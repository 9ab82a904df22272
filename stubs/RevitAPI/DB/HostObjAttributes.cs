// Stand-in for the host's RevitAPI: the element types of the system families a project or
// template keeps (walls, floors, roofs, ceilings).
namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
    }

    public class WallType : HostObjAttributes
    {
    }

    public class FloorType : HostObjAttributes
    {
    }

    public class RoofType : HostObjAttributes
    {
    }

    public class CeilingType : HostObjAttributes
    {
    }
}

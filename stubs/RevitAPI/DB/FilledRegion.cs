// Stand-in for the host's RevitAPI: filled regions and their types.
namespace Autodesk.Revit.DB
{
    public class FilledRegion : Element
    {
    }

    public class FilledRegionType : ElementType
    {
    }
}

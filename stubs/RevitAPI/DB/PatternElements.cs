// Stand-in for the host's RevitAPI: fill patterns and line patterns of a document.
namespace Autodesk.Revit.DB
{
    public class FillPatternElement : Element
    {
    }

    public class LinePatternElement : Element
    {
    }
}

// Stand-in for the host's RevitAPI: a level (its type holds the line pattern it is drawn with).
namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
    }
}
